/*
 * Turns up to four of the caster's timeline actions, starting with this task, into DoomsDaySub
 * actions. It then puts DoomsDayState on the target.
 */
using BattleSystem;
using System;
using UnityEngine;

namespace BattleSkill
{
   // 一定の攻撃：使用者に対しこの後4行動はDoomsDaySubが発動
    class DoomsDay : MagicScript
    {
        override async public Cysharp.Threading.Tasks.UniTask exec(ActionArgs args)
        {
            var v = args.effectView.Show(args.task.target, "CFXDOOMSDAY");
            await args.logView.Show("終末の時が訪れる！");              

            MagicData magicData = MagicList.getData("DoomsDaySub");

            StateData stateData = StateList.getData( "DoomsDayState");
            State s = new State(args.task.user, stateData, args.task);
            bool isTargetTask = false;
            int count = 0;

            

            // isTargetTask becomes true once this task is reached, so earlier tasks are skipped
            // and this task counts as the first. Example: caster tasks at slots 2, 4, 5, 7 and 9,
            // with this one at 2, replace slots 2, 4, 5 and 7.
            foreach(var task in args.timeline.tasks){
                //ターゲットと同じ使用者のタスクをオーバーライドしてターゲットに憑依する
                if(task==args.task){
                    isTargetTask = true;
                }

                if(isTargetTask && task.user == args.task.user){
                    // Each replaced task receives the result of its own getInstance call.
                    task.action = magicData.getInstance();
                    count++;
                }
                if(count == 4){
                    break;
                }
            }
            
            args.task.target.AddState(s);
            await v;
           
        }

       
    }
}
