/*
 * Attack that first reorders the enemy side of the timeline and then strikes. beforeExec collects
 * the slot indexes of every task whose user is in the target team, picks two different ones at
 * random, swaps those tasks and their times, and tells the timeline view. exec deals damage with
 * zero numeric arguments and the Nomal element.
 */
using BattleSystem;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace BattleSkill
{
    // 敵の行動を入れ替える
    class Dragoon : MagicScript
    {

        override async public Cysharp.Threading.Tasks.UniTask beforeExec(ActionArgs args)
        {
            await args.logView.Show("ドラグーンの効果によりタイムラインが書き換えられた！");  
              
            //タスクのスワップ  ドラグーンの効果
            List<int> taskIndex = new List<int>();
            int index = 0;
            foreach(Task task in args.timeline.tasks){
                if(args.task.targetTeam.isMember(task.user)){
                    taskIndex.Add(index);
                }
                index++;
            }
            

      

            System.Random random = new System.Random();

            // With fewer than two enemy tasks there is nothing to swap, so the timeline stays as
            // it was.
            if(taskIndex.Count < 2){
                await args.logView.Show("敵の行動入れ替えに失敗");
                return;
            }

            int target = random.Next(taskIndex.Count);

            int swap;
            if(taskIndex.Count == 2){
                swap  = (target+1)%2;
            }else{
                // The offset from target runs from 1 to n-2, so swap never equals target. Example:
                // n=4, target=3 and Next gives 1, so swap=(3+1+1)%4=1.
                swap  = (target+1+random.Next(taskIndex.Count-2))%taskIndex.Count;
            }

            Task targetTask = args.timeline.tasks[taskIndex[target]];
            Task swapTask = args.timeline.tasks[taskIndex[swap]];
            int targetTime = targetTask.time;
            int swapTime = swapTask.time;
            // Times stay with their slots, so the list keeps its time order while the two tasks
            // trade places.
            args.timeline.tasks[taskIndex[target]] = swapTask;
            args.timeline.tasks[taskIndex[target]].time = targetTime;

            args.timeline.tasks[taskIndex[swap]] = targetTask;
            args.timeline.tasks[taskIndex[swap]].time = swapTime;

            await args.timelineView.ReplaceAsync(targetTask, swapTask);

        }


        override async public Cysharp.Threading.Tasks.UniTask exec(ActionArgs args)
        {

            var v = args.effectView.Show(args.task.target, "CFXドラグーン");
            await args.logView.Show("竜騎士の如き一撃が炸裂する！");  
            var damage = await args.task.target.Damage(args.task, args, 0, 0, 0, 0, ElementType.Nomal);
            await args.damageView.Show(damage);
            await v;

        }

       
    }
}
