/*
 * Multiplies the target's next dealt damage by 1.1 and removes itself. endTask also removes it, so
 * it ends at whichever comes first: the first damage dealt or the first endTask call.
 */
using UnityEngine;
using BattleSkill;
using BattleSystem;
using Cysharp.Threading.Tasks;

namespace BattleSkill
{
    /// <summary>
    /// 状態「DamageUpFEState」
    /// link:FieldEffect.Swamp
    /// </summary>
    class DamageUpFEState : StateScript
    {
        public override async UniTask<int> OnDealDamage(State state, Task task, SkillScriptArgs args, int damage)
        {
            var rate = 1.1f;
            state.target.RemState(state);
            await args.logView.Show("フィールド効果によりダメージが上昇した！");

            // E.g. damage 95 * 1.1f is about 104.5, truncated to 104.
            return (int)(damage * rate);
        }

        public override async UniTask endTask(StateArgs args)
        {
            args.state.target.RemState(args.state);
            await UniTask.CompletedTask;
        }
    }
}
