/*
 * Attack that reorders the enemy timeline before running and then hits only if the caster acts
 * late enough. beforeExec swaps two random target-team tasks the way Dragoon does. exec compares
 * the enemies' summed time minus Sp with the caster's own value and returns without damage when
 * the enemies' total is larger.
 */
using BattleSystem;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace BattleSkill
{
    // 自身と敵の時短分威力上昇最大5
    class Humanism : MagicScript
    {
       
        public override async Cysharp.Threading.Tasks.UniTask beforeExec(ActionArgs args)
        {   
            
            
             await args.logView.Show("ヒューマニズムの効果によりタイムラインが書き換えられた！");   
            //タスクのスワップ  ヒューマニズム魔法の効果
            List<int> taskIndex = new List<int>();
            int index = 0;
            foreach(Task task in args.timeline.tasks){
                if(args.task.targetTeam.isMember(task.user)){
                    taskIndex.Add(index);
                }
                index++;
            }
            

          

            System.Random random = new System.Random();

            // With fewer than two target-team tasks nothing is swapped.
            if(taskIndex.Count < 2){
                await args.logView.Show("敵の行動入れ替えに失敗");
                return;
            }

            int target = random.Next(taskIndex.Count);

            int swap;
            if(taskIndex.Count == 2){
                swap  = (target+1)%2;
            }else{
                // The offset from target is 1 to n-2, so the two chosen slots always differ.
                swap  = (target+1+random.Next(taskIndex.Count-2))%taskIndex.Count;
            }

            // Tasks and times are exchanged separately so each slot keeps its own time.
            Task targetTask = args.timeline.tasks[taskIndex[target]];
            Task swapTask = args.timeline.tasks[taskIndex[swap]];
            int targetTime = targetTask.time;
            int swapTime = swapTask.time;
            args.timeline.tasks[taskIndex[target]] = swapTask;
            args.timeline.tasks[taskIndex[target]].time = targetTime;

            args.timeline.tasks[taskIndex[swap]] = targetTask;
            args.timeline.tasks[taskIndex[swap]].time = swapTime;

            await args.timelineView.ReplaceAsync(targetTask, swapTask);

        }

        /// <summary>
        /// Linear search comparing users with ==. It makes sure each target-team user is counted
        /// only once.
        /// </summary>
        bool isInTasks(List<Task> tasks, Actor user){
            foreach(var task in tasks){
                if(task.user == user){
                    return true;
                }
            }
            return false;


        }

         override async public Cysharp.Threading.Tasks.UniTask exec(ActionArgs args)
        {

            var v = args.effectView.Show(args.task.target, "CFXヒューマニズム");
            await args.logView.Show("人間性を胸に魔法を放つ！");
            bool passed = false;
            List<Task> taskList = new List<Task>();
            int ultSp = 0;

            //行動側タスクリストを走査        
            foreach(Task task in args.timeline.tasks){
                if(args.task == task){
                    passed = true;
                }

                // One task per target-team user, the first at or after this one.
                if(passed && args.task.targetTeam.isMember(task.user) && !isInTasks(taskList, task.user)){
                    taskList.Add(task);
                }

            }

            // ultSp sums time minus Sp over those tasks. Example: enemy tasks at time 10 with Sp 4
            // and at time 12 with Sp 5 give 6 + 7 = 13.
            foreach(Task task in taskList){
                ultSp += (task.time - task.user.battleStatus.Sp);
            }

            //先に行動するタスクをリストアップ
            passed = false;
            Task lastOwnTask = null;
            int executedTime = 0;
                foreach(Task task in args.timeline.tasks){

                    if(args.task == task){
                    passed = true;
                }
                // lastOwnTask ends as the caster's last task at or after this one, which is never
                // null because this task matches.
                if(passed && task.user == args.task.user){
                    lastOwnTask = task; 
                }
            }

            // executedTime is the caster's last task time minus its Sp. Example: time 20 with Sp 6
            // gives 14.
            if(lastOwnTask==null){
                executedTime = args.task.time - args.task.user.battleStatus.Sp;
            }else{
                executedTime = lastOwnTask.time - lastOwnTask.user.battleStatus.Sp;
            }

            // 14 against 13 passes. When the caster's value is below the enemy total, exec returns
            // with no damage and without waiting for the effect.
            if(executedTime<ultSp){
                return;
            }

            var damage = await args.task.target.Damage(args.task, args, 0, 0, 0, 0, ElementType.Nomal );
            await args.damageView.Show(damage);
            await v;

            
        }

       
    }
}
