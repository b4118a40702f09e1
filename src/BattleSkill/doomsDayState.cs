/*
 * A delayed effect that fires on the fifth endTask call. It gets an instance of the magic named
 * 破滅の炎 and builds a new Task from the state's user to its target, passing the current timeline and
 * views. It runs only that magic's exec and then removes itself.
 */
using BattleSkill;
using BattleSystem;
using UnityEngine;
using Cysharp.Threading.Tasks;

namespace BattleSkill
{
    /// <summary>
    /// 状態「DoomsDayState」
    /// link:BattleSystem.MagicList.Dooms
    /// </summary>
    class DoomsDayState : StateScript
    {
        private int n = 0;
        public override async UniTask endTask(StateArgs args)
        {
            if (n == 4)
            {
                var effectTask = args.effectView.Show(args.state.target, "CFXDOOMSUB");
                await args.logView.Show("DoomsDayの遅延効果発動！");

                var next = (Magic)MagicList.getData("破滅の炎").getInstance();
                // The new task has null for its last two arguments and is not placed in the
                // timeline.
                var newArgs = new ActionArgs(new Task(next, args.state.user, args.state.target, null, null), args.timeline, args.logView, args.timelineView, args.effectView, args.damageView, args.healView);
                // Only exec is called, so any beforeExec of that magic is skipped.
                await next.exec(newArgs);
                args.state.target.RemState(args.state);
            }
            // n keeps counting past 4, so the effect fires only once.
            n++;
            await UniTask.CompletedTask;
        }
    }
}
