/*
 * Raises the target's Dfn and Mdfn by 20% each on the first end-of-task call. At end of turn it
 * reverses both and removes the state from the target.
 */
using BattleSystem;
using Cysharp.Threading.Tasks;
namespace BattleSkill
{
    class RaiseBuffState : StateScript
    {
        int n = 0;

        // 適用した効果の解除に使う
        int buff = 0;
        int mbuff = 0;

        public override async UniTask endTask(StateArgs args)
        {
            // This message shows on every call, but the stats change only while n is 0.
            await args.logView.Show($"全防御20%アップ");
            var st = args.state.target.battleStatus;
            if (n == 0)
            {
                buff = (int)(st.Dfn * 0.2f);
                mbuff = (int)(st.Mdfn * 0.2f);
                int beforeDfn = st.Dfn;
                int beforeMdfn = st.Mdfn;
                st.Dfn += buff;
                st.Mdfn += mbuff;
                // Keeps the real gains for an exact undo, e.g. Dfn 33 gains 6 to 39.
                buff = st.Dfn - beforeDfn;
                mbuff = st.Mdfn - beforeMdfn;
            }

            n++;
        }

        public override async UniTask endTurn(StateArgs args)
        {
            await args.logView.Show($"全防御20%アップ解除");
            var st = args.state.target.battleStatus;
            st.Dfn -= buff;
            st.Mdfn -= mbuff;
            args.state.target.RemState(args.state);
        }
    }
}
