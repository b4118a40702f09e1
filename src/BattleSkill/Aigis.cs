/*
 * Moves the caster's own task one slot earlier on the timeline and then puts up a barrier.
 * beforeExec does the reordering, and exec adds AigisState to the caster.
 */
using BattleSystem;
using System;
using UnityEngine;

namespace BattleSkill
{
    //バリアを張る。被ダメージ5減少。タイムライン行動上位
    class Aigis : MagicScript
    {
        
        public override TargetType targetType => TargetType.Self;

        override async public Cysharp.Threading.Tasks.UniTask beforeExec(ActionArgs args)
        {
           
            //タスク時間を書き換え      
            int i = 0;
            // A copy is enumerated because the loop writes into the live list. Example: times
            // [A:3, B:5, this:7] become [A:3, this:5, B:7]. A task that is already first, or is
            // not found, stays put, but the message still shows.
            foreach(Task task in args.timeline.tasks.ToArray()){
                if(args.task == task &&i>0){
                    var time = args.timeline.tasks[i-1].time;
                    args.timeline.tasks[i] = args.timeline.tasks[i-1];
                    // The two tasks trade times too, so the times stay in slot order.
                    args.timeline.tasks[i].time = args.task.time;
                    
                    args.timeline.tasks[i-1] = args.task;
                    args.timeline.tasks[i-1].time = time;
                    break;

                    
                }

                i++;
            }
        
           

            await args.logView.Show("先手必勝！アイギスの効果によりタイムラインが書き換えられた！");
        }

   async override public Cysharp.Threading.Tasks.UniTask exec(ActionArgs args)
        {
            
            // The effect runs alongside the log and the state change, and it is awaited last.
            var v = args.effectView.Show(args.task.user, "CFXアイギス");
            await args.logView.Show("バリア展開する！");


          StateData stateData = StateList.getData( "AigisState");
            State s = new State(args.task.user, stateData);
            
            args.task.user.AddState(s);
            await v;
        }

       
    }
}
