/*
 * Enemy spell that deals Flow damage to the target, passing the caster's battleStatus.Matk as the
 * first numeric argument. The log line is shown before the effect starts.
 */
using BattleSystem;
using System;
using UnityEngine;

namespace BattleSkill
{
    // たゆたう魔法
    class EnemyFlowMagic : AttackScript
    {
        async override public Cysharp.Threading.Tasks.UniTask exec(ActionArgs args)
        {
            await args.logView.Show("敵の流動魔法！"); 
            var v = args.effectView.Show(args.task.target, "CFX敵魔流動");
             var damage = await args.task.target.Damage(args.task, args, args.task.user.battleStatus.Matk, 0, 0, 0, ElementType.Flow);
             await args.damageView.Show(damage);
            await v;
            
        }
        
    }
}
