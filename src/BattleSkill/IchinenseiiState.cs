/*
 * While the target's damage comes from the action named 一念誠意, each hit is multiplied by 1.2.
 * Damage from any other action passes unchanged and ends the state.
 */
using UnityEngine;
using BattleSkill;
using BattleSystem;
using Cysharp.Threading.Tasks;

namespace BattleSkill
{
    /// <summary>
    /// 状態「IchinenseiiState」
    /// link:BattleSkill.ActionList.Ichinensei
    /// </summary>
    class IchinenseiiState : StateScript
    {
        public override async UniTask<int> OnDealDamage(State state, Task task, SkillScriptArgs args, int damage)
        {
            await UniTask.CompletedTask;

            if (task.action.name == "一念誠意")
            {
                await args.logView.Show("正拳突きのルーティーン！");
                await args.logView.Show("ダメージ1.2倍！");
                // E.g. 100 gives 120; 57 * 1.2 = 68.4, truncated to 68.
                return (int)(damage * 1.2);
            }
            else
            {
                state.target.RemState(state);
            }

            return damage;


        }

    }
}
