/*
 * Paired states: BetBuffState raises the target's Atk by 20% and BetDebuffState lowers it by 20%,
 * each on its first endTask call only. Each keeps the amount Atk actually moved and reverses
 * exactly that at endTurn, then removes itself, so the change lasts until the end of the turn.
 */
using UnityEngine;
using BattleSkill;
using BattleSystem;
using Cysharp.Threading.Tasks;

namespace BattleSkill
{
    /// <summary>
    /// 状態「BetBuffState」
    /// link:BattleSkill.ActionList.Bet
    /// </summary>
    class BetBuffState : StateScript
    {
        /// <summary>
        /// Counts endTask calls; only call 0 changes Atk, so repeated calls in one turn do not
        /// stack.
        /// </summary>
        private int n = 0;
        private int buff = 0;

        public override async UniTask endTask(StateArgs args)
        {
            var status = args.state.target.battleStatus;
            if (n == 0)//開始時のみ
            {
                // E.g. Atk 57 gives (int)11.4 = 11, so Atk becomes 68 and buff is 11.
                buff = (int)(status.Atk * 0.2);
                var before = status.Atk;
                status.Atk += buff;
                buff = status.Atk - before;
                await args.logView.Show(string.Format("{0} の 攻撃力が20%アップ Atk:{1}", args.state.target.name, status.Atk));
            }
            n++;
        }

        /// <summary>
        /// Subtracts the stored amount and removes the state; if no endTask ran first, buff is 0
        /// and Atk is unchanged.
        /// </summary>
        public override async UniTask endTurn(StateArgs args)
        {
            var status = args.state.target.battleStatus;
            status.Atk -= buff;
            await args.logView.Show(string.Format("{0} の 攻撃力アップ解除 Atk:{1}", args.state.target.name, status.Atk));
            args.state.target.RemState(args.state);
        }
    }

    /// <summary>
    /// 状態「BetDebuffState」
    /// link:BattleSkill.ActionList.Bet
    /// </summary>
    class BetDebuffState : StateScript
    {
        private int n = 0;
        private int buff = 0;
        public override async UniTask endTask(StateArgs args)
        {
            await UniTask.CompletedTask;
            var status = args.state.target.battleStatus;
            if (n == 0)//開始時のみ
            {
                // E.g. Atk 57 gives 11, so Atk becomes 46 and buff = 57 - 46 = 11.
                buff = (int)(status.Atk * 0.2);
                var before = status.Atk;
                status.Atk -= buff;
                buff = before - status.Atk;
                await args.logView.Show(string.Format("攻撃力20%ダウン Atk:{0}", status.Atk));
            }
            n++;
        }
        public override async UniTask endTurn(StateArgs args)
        {
            await UniTask.CompletedTask;
            var status = args.state.target.battleStatus;
            // Adds back the amount actually taken, restoring the Atk that was current before the
            // debuff.
            status.Atk += buff;
            await args.logView.Show(string.Format("BET攻撃力20%ダウン解除 Atk:{0}", status.Atk));
            args.state.target.RemState(args.state);
        }

    }
}
