/*
 * Halves the damage the target receives, counting hits in n and removing itself when they run out.
 * endTask checks whether the target holds more than one state named DualProtectState.
 */
using UnityEngine;
using BattleSkill;
using BattleSystem;
using Cysharp.Threading.Tasks;

namespace BattleSkill
{
    /// <summary>
    /// 状態「DualProtectState」
    /// link:BattleSystem.MagicList.DualProtect
    /// </summary>
    class DualProtectState : StateScript
    {
        /// <summary>
        /// Hits left before removal; starts at 2.
        /// </summary>
        int n = 2;
        public override async UniTask endTask(StateArgs args)
        {
            await UniTask.CompletedTask;
            //2重になっていないか確認（キャンセルできない行動によってDSPが2重になることた対策）
            int count = 0;
            // Counts by state name, so this instance is included in the count.
            foreach (var state in args.state.target.battleStatus.states)
            {
                if (state.name == "DualProtectState")
                {
                    count++;
                }
            }
            if (count >= 2)
            {
                n += 2;
                args.state.target.RemState(args.state);
            }
        }

        public override async UniTask<int> OnReciveDamage(State state, Task task, SkillScriptArgs args, int damage)
        {
            // E.g. two hits of 80: the first becomes 40 with n = 1; the second becomes 40 with n =
            // 0 and removes the state.
            n--;
            await UniTask.CompletedTask;
            if (n == 0)
            {
                state.target.RemState(state);
            }
            await args.logView.Show("ダメージが50%軽減された！");
            // Truncated: 15 * 0.5f = 7.5 becomes 7.
            return (int)(damage * 0.5f);
        }
    }

}
