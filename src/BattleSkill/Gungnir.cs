/*
 * Attack on the whole target team that first moves its own task one slot earlier. beforeExec swaps
 * this task with the one before it, trading times so the list stays in time order, and updates the
 * timeline view. exec then damages the target team in one call.
 */
using BattleSystem;
using System;
using UnityEngine;

namespace BattleSkill
{
    // 全体攻撃 タイムライン行動上位
    class Gungnir : MagicScript
    {
        public override TargetType targetType => TargetType.AllEnemies;

       

         override async public Cysharp.Threading.Tasks.UniTask beforeExec(ActionArgs args)
        {
           
            //タスク時間を書き換え
            int i = 0;
            // A snapshot is enumerated because the live list is written inside the loop. Example:
            // [X:4, this:6] becomes [this:4, X:6]. A task already in the first slot is left where
            // it is.
            foreach(Task task in args.timeline.tasks.ToArray()){
                if(args.task == task &&i>0){
                    var time = args.timeline.tasks[i-1].time;
                    args.timeline.tasks[i] = args.timeline.tasks[i-1];
                    args.timeline.tasks[i].time = args.task.time;
                    args.timeline.tasks[i-1] = args.task;
                    args.timeline.tasks[i-1].time = time;
                    await args.timelineView.ReplaceAsync(args.task, args.timeline.tasks[i]);

                    break;

                    
                }

                i++;
            }
        
           

             await args.logView.Show("先手必勝！グングニルの効果によりタイムラインが書き換えられた！");
        }


         override async public Cysharp.Threading.Tasks.UniTask exec(ActionArgs args)
        {
            var v = args.effectView.Show(args.task.target, "CFXグングニル");
            await args.logView.Show("神の裁きが今ここに！");
            var damage = await args.task.targetTeam.Damage(args.task, args, 0, 0, 0, 0, ElementType.Nomal );
            await args.damageView.Show(damage);
            await v;
        }

       
    }
}
