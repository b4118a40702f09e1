/*
 * beforeExec picks two tasks at random whose users belong to this task's target team and swaps
 * their places in the timeline. Each task takes over the time of the slot it moves into, and the
 * timeline view is told. exec then damages the target through Damage with all numeric arguments
 * zero.
 */
using System;
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using UnityEngine;
using BattleSystem;

namespace BattleSkill
{
    /// <summary>
    /// スキル「Necessita」
    /// link:BattleSkill.MagicList
    /// </summary>
    class Necessita : MagicScript
    {
        public override async UniTask beforeExec(ActionArgs args)
        {
            await args.logView.Show("ネチェシタの効果によりタイムラインが書き換えられた！");
            // Timeline indices of tasks whose user belongs to the target team.
            var memberIndices = new List<int>();
            var count = 0;
            foreach (var task in args.timeline.tasks)
            {
                if (args.task.targetTeam.isMember(task.user))
                {
                    memberIndices.Add(count);
                }
                count++;

            }

            var rnd = new System.Random();
            // With fewer than two such tasks it logs the failure and returns before any change.
            if (memberIndices.Count < 2)
            {
                await args.logView.Show("敵の行動入れ替えに失敗");
                return;
            }
            var first = rnd.Next(memberIndices.Count);
            var second = 0;
            if (memberIndices.Count == 2)
            {
                // With exactly two, second is always the other one.
                second = (first + 1) % 2;
            }
            else
            {
                // The offset runs from 1 to Count - 2, so second never equals first. E.g. with
                // Count 4 and first 3, second is 0 or 1; index 2, just before first, is never
                // picked. With Count 3, second is always first + 1 modulo 3.
                second = (first + 1 + rnd.Next(memberIndices.Count - 2)) % memberIndices.Count;
            }

            // タスク入れ替え
            var firstPre = args.timeline.tasks[memberIndices[first]];
            // The task references are saved before the list is overwritten.
            var secondPre = args.timeline.tasks[memberIndices[second]];
            var firstTime = firstPre.time;
            var secondTime = secondPre.time;
            // After the swap each task gets the other's old time, so the times stay with their
            // slots and only the tasks change places.
            args.timeline.tasks[memberIndices[first]] = secondPre;
            args.timeline.tasks[memberIndices[first]].time = firstTime;
            args.timeline.tasks[memberIndices[second]] = firstPre;
            args.timeline.tasks[memberIndices[second]].time = secondTime;
            // Passes the two swapped tasks so the view can update.
            await args.timelineView.ReplaceAsync(firstPre, secondPre);
        }
        public override async UniTask exec(ActionArgs args)
        {
            // The effect runs while the log and damage are shown and is awaited last.
            var efTask = args.effectView.Show(args.task.target, "CFXネチェシタ");
            await args.logView.Show("必然の一撃が迸る！");

            var damage = await args.task.target.Damage(args.task, args, 0, 0, 0, 0, ElementType.Nomal);

            await args.damageView.Show(damage);
            await efTask;
        }
    }
}
