/*
 * Raises the target's Dfn by 20% on the first end-of-task call. On the second call it subtracts
 * that amount and removes the state.
 */
using BattleSystem;
using Cysharp.Threading.Tasks;
namespace BattleSkill
{
    class YasakaniState : StateScript
    {
        // 効果が開始してからターンを参照
        int n = 0;
        int buff = 0;

        public override async UniTask endTask(StateArgs args)
        {
            await UniTask.Yield();
            var st = args.state.target.battleStatus;
            if (n == 0)
            {
                buff = (int)(st.Dfn * 0.2f);
                int beforeDfn = st.Dfn;
                st.Dfn += buff;
                // Keeps the real gain for the undo, e.g. Dfn 47 gains 9 to 56.
                buff = st.Dfn - beforeDfn;

                await args.logView.Show($"防御力20%UP : Dfn{st.Dfn}");
            }

            if (n == 1)
            {
                st.Dfn -= buff;
                args.state.target.RemState(args.state);
                await args.logView.Show($"ヤサカニの守護解除 : Dfn{st.Dfn}");
            }

            n++;
        }
    }
}
