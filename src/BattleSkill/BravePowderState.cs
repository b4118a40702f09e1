using UnityEngine;
using BattleSkill;
using BattleSystem;
using Cysharp.Threading.Tasks;

namespace BattleSkill
{
    /// <summary>
    /// 状態「BravePowderBuffState」
    /// link:BattleSkill.ActionList.BravePowder
    /// </summary>
    class BravePowderBuffState : StateScript
    {
        private int buff = 0;

        /// <summary>
        /// Runs on every endTask call. buff adds up the increases of the turn's calls, and endTurn
        /// subtracts the total.
        /// </summary>
        public override async UniTask endTask(StateArgs args)
        {
            var status = args.state.target.battleStatus;
            // E.g. Atk 57: +11, Atk 68.
            var add = (int)(status.Atk * 0.2);
            var before = status.Atk;
            status.Atk += add;
            buff += status.Atk - before;
            await args.logView.Show(string.Format("{0} の 攻撃力が20%アップ Atk:{1}", args.state.target.name, status.Atk));
        }

        public override async UniTask endTurn(StateArgs args)
        {
            var status = args.state.target.battleStatus;
            status.Atk -= buff;
            await args.logView.Show(string.Format("{0} の 攻撃力アップ解除 Atk:{1}", args.state.target.name, status.Atk));
            args.state.target.RemState(args.state);
        }
    }

    /// <summary>
    /// 状態「BravestPowderBuffState」
    /// link:BattleSkill.ActionList.BravestPowder
    /// </summary>
    class BravestPowderBuffState : StateScript
    {
        private int buff = 0;

        /// <summary>
        /// Same as BravePowderBuffState but +50%, e.g. Atk 57 gives +28 and Atk 85.
        /// </summary>
        public override async UniTask endTask(StateArgs args)
        {
            var status = args.state.target.battleStatus;
            var add = (int)(status.Atk * 0.5);
            var before = status.Atk;
            status.Atk += add;
            buff += status.Atk - before;
            await args.logView.Show(string.Format("{0} の 攻撃力が50%アップ Atk:{1}", args.state.target.name, status.Atk));
        }

        /// <summary>
        /// Subtracts the stored total increase and removes the state.
        /// </summary>
        public override async UniTask endTurn(StateArgs args)
        {
            var status = args.state.target.battleStatus;
            status.Atk -= buff;
            await args.logView.Show(string.Format("{0} の 攻撃力アップ解除 Atk:{1}", args.state.target.name, status.Atk));
            args.state.target.RemState(args.state);
        }
    }
}
