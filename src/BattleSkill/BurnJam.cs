/*
 * Single-use item that adds BurnJamState to the user and then removes its action from the user's
 * items. The three-attack count in the message is not kept in this script.
 */
using BattleSystem;
using System;
using UnityEngine;

namespace BattleSkill
{
    // 燃焼属性を付与する魔法を習得
    class BurnJam : ItemScript
    {
        /// <summary>
        /// Starts at 1, so the first use removes the item.
        /// </summary>
        int limit = 1;
        async override public Cysharp.Threading.Tasks.UniTask exec(ActionArgs args)
        {

            StateData stateData = StateList.getData( "BurnJamState");
            State s = new State(args.task.user, stateData);

            
            args.task.user.AddState(s);

            

             limit--;
            if(limit == 0){
                 args.task.user.items.remAction(args.task.action);
            }

              await args.logView.Show("3回だけ攻撃時に燃焼属性が付与される。");
        }

       
    }
}
