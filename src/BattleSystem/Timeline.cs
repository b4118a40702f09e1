/*
 * Keeps the queued battle tasks ordered by time, highest first, and marks three list positions as
 * field-effect positions. The marks are drawn once, in the constructor, as three distinct indices
 * from 0 to 5 that are then shifted together by 0 or 1. IsFieldEffect checks a task's current
 * position in the sorted list against them. Because AddTask re-sorts on every insert, a task's
 * position, and with it its field-effect status, can change as later tasks are added.
 */
using System.Collections.Generic;
using Cysharp.Threading.Tasks;

using UnityEngine;
using System.Linq;
using BattleView;
using System;
using static BattleSystem.Calc;

namespace BattleSystem
{
    /// <summary>
    /// 戦闘の順番管理クラス
    /// </summary>
    public class Timeline
    {
        public List<Task> tasks;

        /// <summary>
        /// The current field effect; this class never sets it.
        /// </summary>
        public FieldEffect fe;

        /// <summary>
        /// Three distinct positions in the range 0 to 6, chosen at construction.
        /// </summary>
        public List<int> feIndex;
        public Timeline()
        {

            tasks = new List<Task>();

            feIndex = GetFieldEffectIndex();

        }

        private void Sort()
        {

            if (tasks.Count >= 2)
            {
                // 行動予約をtimeの降順に並び替える
                tasks.Sort((task1, task2) =>
                {

                    // Sorts in descending order of time, so a task at time 8 comes before one at
                    // time 5. List.Sort is not stable, so tasks with equal time may swap places.
                    return task2.time - task1.time;

                });
            }

        }

        /// <summary>
        /// あるtaskのFEの判定を取得する
        /// </summary>
        /// <param name="task"></param>
        /// <returns></returns>
        public bool IsFieldEffect(Task task)
        {
            // A task that is not in the list gives -1, which never matches, so it is not a field
            // effect.
            int index = tasks.IndexOf(task);
            return feIndex.IndexOf(index) > -1;

        }

        /// <summary>
        /// FE判定の取得（１時間に３つ）
        /// </summary>
        /// <returns></returns>
        private List<int> GetFieldEffectIndex()
        {
            var output = new List<int>();
            var samples = new List<int>() { 0, 1, 2, 3, 4, 5 };
            for (var i = 0; i < 3; i++)
            {
                // Range with int arguments excludes the upper bound, so this picks a valid index
                // into the remaining samples.
                output.Add(samples[UnityEngine.Random.Range(0, samples.Count)]);
                // Rebuilds the pool as 0 to 5 minus every value already picked, which keeps the
                // three picks distinct.
                samples = new List<int>();
                for (var j = 0; j < 6; j++)
                {
                    if (output.IndexOf(j) == -1)
                    {
                        samples.Add(j);
                    }
                }
            }
            // Either 0 or 1, added to all three picks: for example, 4, 0 and 2 with plus 1 become
            // 5, 1 and 3.
            var plus = UnityEngine.Random.Range(0, 2);
            for (var i = 0; i < 3; i++)
            {
                output[i] += plus;
            }
            return output;
        }

        /// <summary>
        /// タスクの追加、現在位置を返す
        /// </summary>
        /// <returns></returns>
        public int AddTask(Task task)
        {
            this.tasks.Add(task);
            this.Sort();
            // The position after sorting, counted from the task with the highest time.
            return this.tasks.IndexOf(task);
        }






    }
}
