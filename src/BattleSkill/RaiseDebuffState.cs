/*
 * Lowers the target's Dfn and Mdfn by 20% each on the first end-of-task call. At end of turn it
 * adds both back and removes the state from the target.
 */
using BattleSystem;
using Cysharp.Threading.Tasks;
namespace BattleSkill
{
    class RaiseDebuffState : StateScript
    {
        int n = 0;

        // 適用した効果の解除に使う
        int buff = 0;
        int mbuff = 0;

        public override async UniTask endTask(StateArgs args)
        {
            // This message shows on every call, but the stats drop only while n is 0.
            await args.logView.Show($"全防御20%ダウン");
            var st = args.state.target.battleStatus;
            if (n == 0)
            {
                buff = (int)(st.Dfn * 0.2f);
                mbuff = (int)(st.Mdfn * 0.2f);
                int beforeDfn = st.Dfn;
                int beforeMdfn = st.Mdfn;
                st.Dfn -= buff;
                st.Mdfn -= mbuff;
                // Records how much each stat really fell so endTurn adds it back, e.g. Mdfn 48
                // loses 9 to 39.
                buff = beforeDfn - st.Dfn;
                mbuff = beforeMdfn - st.Mdfn;
            }

            n++;
        }

        public override async UniTask endTurn(StateArgs args)
        {
            await args.logView.Show($"全防御20%ダウン解除");
            var st = args.state.target.battleStatus;
            st.Dfn += buff;
            st.Mdfn += mbuff;
            args.state.target.RemState(args.state);
        }
    }
}
