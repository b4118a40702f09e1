/*
 * endTask does nothing. At endTurn it logs, damages the target through Damage with 50, 50, the
 * target's Size, 20 and the Normal element, shows the result and removes itself.
 */
using UnityEngine;
using BattleSkill;
using BattleSystem;
using Cysharp.Threading.Tasks;

namespace BattleSkill
{
    /// <summary>
    /// 状態「DeathDanceState」
    /// link:BattleSystem.MagicList.DeathDance
    /// </summary>
    class DeathDanceState : StateScript
    {

        public override async UniTask endTask(StateArgs args)
        {
            await UniTask.CompletedTask;
        }

        public override async UniTask endTurn(StateArgs args)
        {
            await args.logView.Show("死へのリミットが迫る！");
            // tasks[0] is indexed directly, so the timeline must hold at least one task at end of
            // turn.
            var damage = await args.state.target.Damage(args.timeline.tasks[0], args, 50, 50, args.state.target.battleStatus.Size, 20, ElementType.Nomal);
            await args.damageView.Show(damage);
            args.state.target.RemState(args.state);
        }
    }
}
