/*
 * Single-dose item that adds BravePowderBuffState to the user and then removes this action from
 * the user's items.
 */
using BattleSystem;
using System;
using UnityEngine;

namespace BattleSkill
{
    // 攻撃力、HP、回避上昇2増加、防御-1
    class BravePowder : ItemScript
    {
        /// <summary>
        /// Uses left for this script instance. It starts at 1, so the first exec drops it to 0 and
        /// triggers removal.
        /// </summary>
        int limit = 1;
       async override public Cysharp.Threading.Tasks.UniTask exec(ActionArgs args)
        {

            StateData stateData = StateList.getData( "BravePowderBuffState");
            State s = new State(args.task.user, stateData);

            
            args.task.user.AddState(s);

           

             limit--;
            if(limit == 0){
                 args.task.user.items.remAction(args.task.action);
            }

              await args.logView.Show("粉を吸って攻撃性が上がった！");
        }

       
    }
}
