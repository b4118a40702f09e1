/*
 * Raises the target's Atk by half on the first end-of-task call. At end of turn it takes the same
 * amount back and removes itself from the target.
 */
using BattleSystem;
using Cysharp.Threading.Tasks;
namespace BattleSkill
{
    class LastOfferingState : StateScript
    {
        int n = 0;

        // 適用した効果の解除に使う
        int buff = 0;

        public override async UniTask endTask(StateArgs args)
        {
            var st = args.state.target.battleStatus;
            if (n == 0)
            {
                await args.logView.Show("攻撃力50%アップ！");
                buff = (int)(st.Atk * 0.5f);
                int beforeAtk = st.Atk;
                st.Atk += buff;
                // Stores the real change so endTurn subtracts exactly that, e.g. Atk 75 gains 37
                // to 112.
                buff = st.Atk - beforeAtk;
            }

            n++;
        }

        public override async UniTask endTurn(StateArgs args)
        {
            await args.logView.Show($"攻撃力50%アップ解除！");
            args.state.target.battleStatus.Atk -= buff;
            args.state.target.RemState(args.state);
        }
    }
}
