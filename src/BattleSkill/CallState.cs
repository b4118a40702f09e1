/*
 * Paired states on Matk: CallBuffState adds 20% and CallDebuffState takes 20%, each only on its
 * first endTask call. Each keeps the amount Matk actually moved, reverses that amount at endTurn
 * and then removes itself.
 */
using UnityEngine;
using BattleSkill;
using BattleSystem;
using Cysharp.Threading.Tasks;

namespace BattleSkill
{
    /// <summary>
    /// 状態「CallBuffState」
    /// link:BattleSystem.MagicList.Call
    /// </summary>
    class CallBuffState : StateScript
    {
        /// <summary>
        /// Counts endTask calls; Matk changes only when it is 0, so the effect is applied once.
        /// </summary>
        private int n = 0;
        private int buff = 0;

        public override async UniTask endTask(StateArgs args)
        {
            var status = args.state.target.battleStatus;
            if (n == 0)//開始時のみ
            {
                // E.g. Matk 40 gives (int)8.0 = 8, so Matk becomes 48. buff is reset to the real
                // difference, 8, which is what endTurn subtracts.
                buff = (int)(status.Matk * 0.2);
                var before = status.Matk;
                status.Matk += buff;
                buff = status.Matk - before;
                await args.logView.Show(string.Format("魔攻20%アップ Matk:{0}", status.Matk));
            }
            n++;
        }

        /// <summary>
        /// Removes exactly the stored increase; with no prior endTask, buff is 0 and nothing
        /// changes.
        /// </summary>
        public override async UniTask endTurn(StateArgs args)
        {
            var status = args.state.target.battleStatus;
            status.Matk -= buff;
            await args.logView.Show(string.Format("CALl魔攻20%アップ解除 Matk:{0}", status.Matk));
            args.state.target.RemState(args.state);
        }
    }

    /// <summary>
    /// 状態「CallDebuffState」
    /// link:BattleSystem.MagicList.Call
    /// </summary>
    class CallDebuffState : StateScript
    {
        private int n = 0;
        private int debuff = 0;

        public override async UniTask endTask(StateArgs args)
        {
            var status = args.state.target.battleStatus;
            if (n == 0)//開始時のみ
            {
                // E.g. Matk 43 gives (int)8.6 = 8, so Matk becomes 35 and debuff = 43 - 35 = 8.
                debuff = (int)(status.Matk * 0.2);
                var before = status.Matk;
                status.Matk -= debuff;
                debuff = before - status.Matk;
                await args.logView.Show(string.Format("魔攻20%ダウン Matk:{0}", status.Matk));
            }
            n++;
        }
        public override async UniTask endTurn(StateArgs args)
        {
            var status = args.state.target.battleStatus;
            // Restores the removed amount before the state removes itself.
            status.Matk += debuff;
            await args.logView.Show(string.Format("CAll魔攻20%ダウン解除 Matk:{0}", status.Matk));
            args.state.target.RemState(args.state);
        }

    }
}
