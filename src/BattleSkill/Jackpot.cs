/*
 * Self-targeted magic that finds this task's zero-based position in the timeline. It adds
 * JackpotBuffState to the user when the position gives remainder 4 modulo 5, and
 * JackpotDebuffState otherwise.
 */
using System;
using Cysharp.Threading.Tasks;
using UnityEngine;
using BattleSystem;

namespace BattleSkill
{
    /// <summary>
    /// スキル「Jackpot」
    /// link:BattleSkill.MagicList
    /// </summary>
    class Jackpot : MagicScript
    {
        public override TargetType targetType { get { return TargetType.Self; } }
        public override async UniTask exec(ActionArgs args)
        {
            var efTask = args.effectView.Show(args.task.user, "CFXJACKPOT");
            await args.logView.Show("運命が今ここに！");

            // Counts the tasks before this one; if the task is absent, count ends at the
            // timeline's length.
            var count = 0;
            foreach (var task in args.timeline.tasks)
            {
                if (args.task == task)
                {
                    break;
                }
                count++;
            }

            StateData stateData = null;
            // E.g. count 4 or 9 (fifth or tenth slot) gives the buff; count 3 gives the debuff.
            if (count % 5 == 4)
            {
                stateData = StateList.getData("JackpotBuffState");
            }
            else
            {
                stateData = StateList.getData("JackpotDebuffState");
            }
            var state = new State(args.task.user, stateData, null);
            args.task.user.AddState(state);
            await efTask;
        }
    }
}
