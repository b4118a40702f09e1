/*
 * Returns the damage unchanged. When the task dealing it has an action not named Comb00, the state
 * removes itself and logs the broken combo, so it lasts only while damage comes from Comb00.
 */
using UnityEngine;
using BattleSystem;

namespace BattleSkill
{
    /// <summary>
    /// 状態「Comb00State」
    /// link:BattleSkill.ActionList.Comb00
    /// </summary>
    class Comb00State : StateScript
    {
        public override async Cysharp.Threading.Tasks.UniTask<int> OnDealDamage(State state, Task task, SkillScriptArgs args, int damage)
        {
            if (task.action.name != "Comb00")
            {
                state.target.RemState(state);
                await args.logView.Show("コンボが切れた！");
            }
            return damage;
        }
    }
}
