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
                // Records where target-team tasks sit in the timeline.
                if(args.task.targetTeam.isMember(task.user)){
                    taskIndex.Add(index);
                }
                index++;
            }
            

          

            System.Random random = new System.Random();

            // A swap needs two target-team tasks; with fewer, this logs and ends.
            if(taskIndex.Count < 2){
                await args.logView.Show("敵の行動入れ替えに失敗");
                return;
            }

            int target = random.Next(taskIndex.Count);

            int swap;
            if(taskIndex.Count == 2){
                swap  = (target+1)%2;
            }else{
                // The random offset stays between 1 and count-2, so the swap index differs from
                // target after the mod.
                swap  = (target+1+random.Next(taskIndex.Count-2))%taskIndex.Count;
            }

            Task tmp = args.timeline.tasks[taskIndex[target]];
            Task tmp2 = args.timeline.tasks[taskIndex[swap]];
            // Times stay in their slots while the tasks change places.
            int tmp3 = tmp.time;
            int tmp4 = tmp2.time;
            args.timeline.tasks[taskIndex[target]] = tmp2;
            args.timeline.tasks[taskIndex[target]].time = tmp3;

            args.timeline.tasks[taskIndex[swap]] = tmp;
            args.timeline.tasks[taskIndex[swap]].time = tmp4;

            await args.timelineView.ReplaceAsync(tmp, tmp2);

        }

        /// <summary>
        /// True when any task in the list has the given user.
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
            foreach(Task tmp in args.timeline.tasks){
                if(args.task == tmp){
                    passed = true;
                }

                // One task per target-team user, the first at or after this one.
                if(passed && args.task.targetTeam.isMember(tmp.user) && !isInTasks(taskList, tmp.user)){
                    taskList.Add(tmp);
                }

            }

            foreach(Task tmp in taskList){
                // Sums time minus speed over the gathered tasks. Example: time 12 and Sp 5 add 7.
                ultSp += (tmp.time - tmp.user.battleStatus.Sp);
            }

            //先に行動するタスクをリストアップ
            passed = false;
            Task p = null;
            int executedTime = 0;
                foreach(Task tmp in args.timeline.tasks){

                    if(args.task == tmp){
                    passed = true;
                }
                // p ends as the caster's last task at or after this one, which is never null
                // because this task matches.
                if(passed && tmp.user == args.task.user){
                    p = tmp; 
                }
            }

            if(p==null){
                executedTime = args.task.time - args.task.user.battleStatus.Sp;
            }else{
                executedTime = p.time - p.user.battleStatus.Sp;
            }

            // When executedTime is lower, this returns with no damage and the effect is never
            // awaited.
            if(executedTime<ultSp){
                return;
            }

            var damage = await args.task.target.Damage(args.task, args, 0, 0, 0, 0, ElementType.Nomal );
            await args.damageView.Show(damage);
            await v;

            
        }

       
    }
}
