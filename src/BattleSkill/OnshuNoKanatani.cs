/*
 * On every hit its target receives, adds 5% of the target's current Atk, rounded down, and logs
 * the new value; the damage passes through unchanged. Hits compound, e.g. Atk 130 gains 6 to 136,
 * then 136 gains 6 to 142.
 */
using UnityEngine;
using BattleSystem;
using Cysharp.Threading.Tasks;

namespace BattleSkill
{
    class OnshuNoKanatani : StateScript
    {
        int buff = 0;
        bool damaged = false;

        /// <summary>
        /// Only clears the damaged flag and yields; no stat changes here.
        /// </summary>
        public override async UniTask endTask(StateArgs args)
        {
            if (damaged)
            {
                damaged = false;
            }
            await UniTask.Yield();
        }

        public override async UniTask<int> OnReciveDamage(State state, 
            Task task, SkillScriptArgs args, int damage)
        {
            int percentage = 5;
            var st = state.target.battleStatus;
            buff = (int)(st.Atk * percentage / 100f);
            int beforeAtk = st.Atk;
            st.Atk += buff;
            buff = st.Atk - beforeAtk;

            await args.logView.Show(
                $"{state.user.name} の 恩讐の彼方に 発動！"
            );

            await args.logView.Show(
                $"{state.user.name} の 攻撃力が5%アップ Atk:{st.Atk}"
            );

            return damage;
        }
    }
}
