/*
 * Enemy spell that deals Nomal-element damage to the target, passing the caster's
 * battleStatus.Matk as the first numeric argument. The log line is shown before the effect starts.
 */
using BattleSystem;
using System;
using UnityEngine;

namespace BattleSkill
{
    // 敵の通常魔法
    class EnemyNomalMagic : AttackScript
    {

       async override public Cysharp.Threading.Tasks.UniTask exec(ActionArgs args)
        {
            await args.logView.Show("敵のふつうの魔法をくらぇぇぇ！"); 
            var v = args.effectView.Show(args.task.target, "CFX敵魔法");
             var damage = await args.task.target.Damage(args.task, args, args.task.user.battleStatus.Matk, 0, 0, 0, ElementType.Nomal);
             await args.damageView.Show(damage);

            await v;
            
        }
        
    }
}
