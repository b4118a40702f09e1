/*
 * Attack that shuffles two enemy tasks on the timeline before striking. beforeExec records the
 * slots of all target-team tasks, picks a random pair of distinct slots, exchanges the tasks and
 * keeps each slot's time, then updates the timeline view. exec then deals damage with zero numeric
 * arguments and the Nomal element.
 */
using BattleSystem;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace BattleSkill
{
   //攻撃時に相手の行動を入れ替える
    class Dynamo : MagicScript
    {


        override async public Cysharp.Threading.Tasks.UniTask beforeExec(ActionArgs args)
        {

           
            
             // This message is logged before it is known whether a swap is possible, so a failed
             // swap shows both messages.
             await args.logView.Show("ダイナモの効果によりタイムラインが書き換えられた！");            
           //タスクのスワップ  ダイナモ魔法の効果
            List<int> taskIndex = new List<int>();
            int index = 0;
            foreach(Task task in args.timeline.tasks){
                if(args.task.targetTeam.isMember(task.user)){
                    taskIndex.Add(index);
                }
                index++;
            }
            

           System.Random random = new System.Random();

            // A single enemy task, or none, cannot be paired, so the method returns with the
            // timeline untouched.
            if(taskIndex.Count < 2){
                await args.logView.Show("敵の行動入れ替えに失敗");
                return;
            }

            int target = random.Next(taskIndex.Count);

            int swap;
            if(taskIndex.Count == 2){
                swap  = (target+1)%2;
            }else{
                // The offset from target is 1 to n-2. Example: with n=3, Next(1) is always 0, so
                // target 0 always pairs with slot 1.
                swap  = (target+1+random.Next(taskIndex.Count-2))%taskIndex.Count;
            }

            Task targetTask = args.timeline.tasks[taskIndex[target]];
            Task swapTask = args.timeline.tasks[taskIndex[swap]];
            int targetTime = targetTask.time;
            int swapTime = swapTask.time;
            // Each slot keeps its old time after the exchange, so the times still run in slot
            // order.
            args.timeline.tasks[taskIndex[target]] = swapTask;
            args.timeline.tasks[taskIndex[target]].time = targetTime;

            args.timeline.tasks[taskIndex[swap]] = targetTask;
            args.timeline.tasks[taskIndex[swap]].time = swapTime;

            
            await args.timelineView.ReplaceAsync(targetTask, swapTask);

        }

        
    



        override async public Cysharp.Threading.Tasks.UniTask exec(ActionArgs args)
        {



            var v = args.effectView.Show(args.task.target, "CFXダイナモ");
            await args.logView.Show("敵の時間を動かし力に変える！");           
            
            
            
            var damage = await args.task.target.Damage(args.task, args, 0, 0, 0, 0, ElementType.Nomal);
            await args.damageView.Show(damage);

            await v;

        }

        
    }
}
