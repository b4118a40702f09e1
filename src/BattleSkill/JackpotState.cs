/*
 * Two states for Jackpot. The buff raises Atk, Matk, Dfn and Mdfn by 20%, and the debuff lowers
 * them by 20%. Each changes the stats only on its first endTask call and stores the amounts
 * actually moved. At endTurn each reverses those amounts and removes itself.
 */
using UnityEngine;
using BattleSkill;
using BattleSystem;
using Cysharp.Threading.Tasks;
namespace BattleSkill
{
    /// <summary>
    /// 状態「JackpotBuffState」
    /// link:BattleSkill.MagicList.Jackpot
    /// </summary>
    class JackpotBuffState : StateScript
    {
        /// <summary>
        /// Counts endTask calls; the stats change only while it is 0.
        /// </summary>
        private int n = 0;
        /// <summary>
        /// The four fields first hold the 20% figures, then the real differences, which endTurn
        /// subtracts.
        /// </summary>
        private int atkBuff;
        private int matkBuff;
        private int dfnBuff;
        private int mdfnBuff;

        public override async UniTask endTask(StateArgs args)
        {
            if (n == 0)//開始時のみ
            {
                await args.logView.Show("全ステータス20%アップ！");
                var status = args.state.target.battleStatus;
                if (n == 0)//開始時のみ
                {
                    // E.g. Atk 57, Matk 40, Dfn 33 and Mdfn 24 give 11, 8, 6 and 4, all truncated
                    // toward zero.
                    atkBuff = (int)(status.Atk * 0.2);
                    matkBuff = (int)(status.Matk * 0.2);
                    dfnBuff = (int)(status.Dfn * 0.2);
                    mdfnBuff = (int)(status.Mdfn * 0.2);

                    var beforeAtk = status.Atk;
                    var beforeMatk = status.Matk;
                    var beforeDfn = status.Dfn;
                    var beforeMdfn = status.Mdfn;
                    status.Atk += atkBuff;
                    status.Matk += matkBuff;
                    status.Dfn += dfnBuff;
                    status.Mdfn += mdfnBuff;
                    // Re-reads each stat so the stored amounts match the change made.
                    atkBuff = status.Atk - beforeAtk;
                    matkBuff = status.Matk - beforeMatk;
                    dfnBuff = status.Dfn - beforeDfn;
                    mdfnBuff = status.Mdfn - beforeMdfn;
                }
            }
            n++;
            await UniTask.CompletedTask;
        }
        /// <summary>
        /// Subtracts the stored amounts; if no endTask ran, all are 0 and the stats stay as they
        /// are.
        /// </summary>
        public override async UniTask endTurn(StateArgs args)
        {
            await args.logView.Show("全ステータス20%アップ解除！");
            var status = args.state.target.battleStatus;
            status.Atk -= atkBuff;
            status.Matk -= matkBuff;
            status.Dfn -= dfnBuff;
            status.Mdfn -= mdfnBuff;
            args.state.target.RemState(args.state);
        }
    }

    /// <summary>
    /// 状態「JackpotDebuffState」
    /// link:BattleSkill.MagicList.Jackpot
    /// </summary>
    class JackpotDebuffState : StateScript
    {
        /// <summary>
        /// Counts endTask calls; only call 0 lowers the stats.
        /// </summary>
        private int n = 0;
        private int atkBuff;
        private int matkBuff;
        private int dfnBuff;
        private int mdfnBuff;
        public override async UniTask endTask(StateArgs args)
        {
            // Logged on every endTask call, although the stats drop only once.
            await args.logView.Show("全ステータス20%ダウン！");
            var status = args.state.target.battleStatus;
            if (n == 0)//開始時のみ
            {
                // E.g. Atk 57 gives 11, so Atk becomes 46 and atkBuff = 57 - 46 = 11; the other
                // three stats follow the same pattern.
                atkBuff = (int)(status.Atk * 0.2);
                matkBuff = (int)(status.Matk * 0.2);
                dfnBuff = (int)(status.Dfn * 0.2);
                mdfnBuff = (int)(status.Mdfn * 0.2);

                var beforeAtk = status.Atk;
                var beforeMatk = status.Matk;
                var beforeDfn = status.Dfn;
                var beforeMdfn = status.Mdfn;
                status.Atk -= atkBuff;
                status.Matk -= matkBuff;
                status.Dfn -= dfnBuff;
                status.Mdfn -= mdfnBuff;
                // Stores the amounts actually taken, for endTurn to add back.
                atkBuff = beforeAtk - status.Atk;
                matkBuff = beforeMatk - status.Matk;
                dfnBuff = beforeDfn - status.Dfn;
                mdfnBuff = beforeMdfn - status.Mdfn;
            }
            n++;
        }

        /// <summary>
        /// Adds back each stored amount and removes the state.
        /// </summary>
        public override async UniTask endTurn(StateArgs args)
        {
            await args.logView.Show("全ステータス20%ダウン解除！");
            var status = args.state.target.battleStatus;
            status.Atk += atkBuff;
            status.Matk += matkBuff;
            status.Dfn += dfnBuff;
            status.Mdfn += mdfnBuff;
            args.state.target.RemState(args.state);
        }
    }
}
