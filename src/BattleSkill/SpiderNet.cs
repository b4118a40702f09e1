/*
 * Self-directed despite its attack base: it plays the effect on the caster and adds SpiderNetState
 * to the caster, with the caster as source. It deals no damage.
 */
using BattleSystem;
using System;
using UnityEngine;

namespace BattleSkill
{
     // 短所を長所に変える
    class SpiderNet : AttackScript
    {
        override public async Cysharp.Threading.Tasks.UniTask exec(ActionArgs args)
        {
            
            var v = args.effectView.Show(args.task.user, "CFX蜘蛛の糸");
            await args.logView.Show("短所を長所に変える！");


            StateData stateData = StateList.getData( "SpiderNetState");
            State s = new State(args.task.user, stateData);
            
            args.task.user.AddState(s);
            await v;

        }

       
    }
}
