/*
 * Clears the target's element enchantment at the first damage the target deals, or at endTurn if
 * no damage comes first. Either path removes the state and sets the target's element back to
 * Nomal.
 */
using UnityEngine;
using BattleSystem;

namespace BattleSkill
{
    /// <summary>
    /// 状態「DfnEnchantBurnFEState」
    /// link:FieldEffect.Magma
    /// </summary>
    class DfnEnchantBurnFEState : StateScript
    {
        /// <summary>
        /// The damage passes through unchanged; this hook only ends the enchantment and logs it.
        /// </summary>
        public override async Cysharp.Threading.Tasks.UniTask<int> OnDealDamage(State state, Task task, SkillScriptArgs args, int damage)
        {
            await args.logView.Show(state.target.name + "の属性付与が解除された。");
            state.target.RemState(state);
            state.target.element = BattleSystem.ElementType.Nomal;
            return damage;
        }

        public override async Cysharp.Threading.Tasks.UniTask endTurn(StateArgs args)
        {
            args.state.target.RemState(args.state);
            args.state.target.element = BattleSystem.ElementType.Nomal;
            await args.logView.Show(args.state.target.name + "の属性付与が解除された。");
        }
    }
}
