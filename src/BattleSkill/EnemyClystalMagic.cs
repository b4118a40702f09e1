/*
 * Enemy spell that deals Crystal damage to the target, passing the caster's battleStatus.Matk as
 * the first numeric argument. The log line is shown before the effect starts.
 */
using BattleSystem;
using System;
using UnityEngine;

namespace BattleSkill
{
    // 煌めく結晶の魔法
    class EnemyClystalMagic : AttackScript
    {
        async override public Cysharp.Threading.Tasks.UniTask exec(ActionArgs args)
        {
            await args.logView.Show("敵の結晶魔法！"); 
            var v = args.effectView.Show(args.task.target, "CFX敵魔結晶");
             var damage = await args.task.target.Damage(args.task, args, args.task.user.battleStatus.Matk, 0, 0, 0, ElementType.Crystal);
            await args.damageView.Show(damage);

            await v;
            
        }
        
    }
}
