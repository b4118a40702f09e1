/*
 * Attack on the task's target that passes 0, 1, 0, 0 as its numeric arguments with the Nomal
 * element. The target is read once into a local variable before the log line.
 */
using BattleSystem;
using System;
using UnityEngine;

namespace BattleSkill
{
    // 一定の攻撃 防御値を無視
    class Yuisen : AttackScript
    {
        override async public Cysharp.Threading.Tasks.UniTask exec(ActionArgs args)
        {
            var v = args.effectView.Show(args.task.target, "CFX唯千");
            Actor target = args.task.target;
            await args.logView.Show("敵の防御を無視して攻撃する！");
            
            
            var damage = await target.Damage(args.task, args, 0, 1, 0, 0, ElementType.Nomal);
            await args.damageView.Show(damage);
            await v;

            

        }

       
    }
}
