/*
 * Puts AtomicOneState on the target instead of dealing damage now. The state is built with the
 * caster as its source and is linked to this task, and the message is logged afterwards.
 */
using BattleSystem;
using System;
using UnityEngine;

namespace BattleSkill
{
    // スキル未使用状態で1ターン経つと確定で最大30ダメージの一撃
    class AtomicOne : MagicScript
    {

         override async public Cysharp.Threading.Tasks.UniTask exec(ActionArgs args)
        {
            StateData stateData = StateList.getData( "AtomicOneState");
            State s = new State(args.task.user, stateData, args.task);
            
            args.task.target.AddState(s);

            
             await args.logView.Show("全てを滅ぼす最強の一撃！");
        }

       
    }
}
