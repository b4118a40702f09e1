/*
 * Enemy spell that deals Burn damage to the target, passing the caster's battleStatus.Matk as the
 * first numeric argument. The log line comes before the effect starts.
 */
using BattleSystem;
using System;
using UnityEngine;

namespace BattleSkill
{
    //烈火の如く燃やす
    class EnemyBurnMagic : AttackScript
    {
         async override public Cysharp.Threading.Tasks.UniTask exec(ActionArgs args)
        {
            await args.logView.Show("敵の燃焼魔法！"); 
            var v = args.effectView.Show(args.task.target, "CFX敵魔燃焼");
             var damage = await args.task.target.Damage(args.task, args, args.task.user.battleStatus.Matk, 0, 0, 0, ElementType.Burn);
            await args.damageView.Show(damage);

            await v;
        }
        
    }
}
