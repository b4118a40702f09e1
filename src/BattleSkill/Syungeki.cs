/*
 * Single-target attack with zero numeric arguments and the Nomal element. The effect plays during
 * the log and damage, and it is awaited last.
 */
using BattleSystem;
using System;
using UnityEngine;

namespace BattleSkill
{
    class Syungeki : AttackScript
    {
        
        override async public Cysharp.Threading.Tasks.UniTask exec(ActionArgs args)
        {
            var v = args.effectView.Show(args.task.target, "CFX瞬撃");
            await args.logView.Show("神速の一撃が迸る！");
            
            
            var damage = await args.task.target.Damage(args.task, args, 0, 0, 0, 0, ElementType.Nomal );
            await args.damageView.Show(damage);
            await v;

            
        }

       
    }
}
