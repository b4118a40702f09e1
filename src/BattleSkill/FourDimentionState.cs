/*
 * A delayed blow that fires on the third endTask call. It damages the target with the state's
 * stored task, then walks the timeline from that task. Of that task and the one after it, each
 * magic-type task takes a further 50 Hp straight off the target. Afterwards the state removes
 * itself.
 */
using UnityEngine;
using BattleSkill;
using BattleSystem;
using Cysharp.Threading.Tasks;

namespace BattleSkill
{
    /// <summary>
    /// 状態「FourDimentionState」
    /// link:BattleSystem.MagicList.FourDimention
    /// </summary>
    class FourDimentionState : StateScript
    {
        /// <summary>
        /// Counts endTask calls; the effect fires when it reaches 2, which is the third call.
        /// </summary>
        private int n = 0;

        public override async UniTask endTask(StateArgs args)
        {
            await UniTask.CompletedTask;

            if (n == 2)
            {
                var effectTask = args.effectView.Show(args.state.target, "CFXFoursub");
                await args.logView.Show("フォーディメンションの遅延効果発動！");

                var target = args.state.target;
                var damage = await target.Damage(args.state.task, args, 0, 0, 0, 0, ElementType.Nomal);
                await args.damageView.Show(damage);

                // The flat Hp taken for each magic task found.
                var subFactor = 50;
                var after = false;
                var count = 0;
                // after turns on at the stored task, and count stops the loop once two tasks are
                // checked. E.g. for [A, S, M, B], where S is the stored task and M is magic, the
                // loop checks S and M, takes 50 once and stops. If S is not in the timeline,
                // nothing is taken.
                foreach (var task in args.timeline.tasks)
                {
                    if (args.state.task == task)
                    {
                        after = true;
                    }
                    if (after)
                    {
                        count++;
                    }
                    if (after && task.action.type == ActionType.Magic)
                    {
                        // Hp is lowered directly rather than through Damage, and the display gets
                        // a Damage object built from the same 50.
                        target.battleStatus.Hp -= subFactor;
                        await args.damageView.Show(new BattleSystem.Damage(target, subFactor));
                    }
                    if (count == 2)
                    {
                        break;
                    }
                }

                args.state.target.RemState(args.state);
                await effectTask;
            }
            // Later calls leave n above 2, so the blow never fires twice.
            n++;
        }
    }
}
