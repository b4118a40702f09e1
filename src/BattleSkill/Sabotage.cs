/*
 * Applies SabotageState to the target, with the caster as source and no linked task. The effect is
 * started first and awaited after the state is added.
 */
using BattleSystem;
using System;
using UnityEngine;

namespace BattleSkill
{
     // 敵の状態異常
    class Sabotage : AttackScript
    {
        override public async Cysharp.Threading.Tasks.UniTask exec(ActionArgs args)
        {
            
            var v = args.effectView.Show(args.task.target, "CFX破壊工作");
            await args.logView.Show("敵の能力を破壊する！");

            StateData stateData = StateList.getData( "SabotageState");
            State s = new State(args.task.user, stateData);
            args.task.target.AddState(s);
            
            await v;

        }

       
    }
}
