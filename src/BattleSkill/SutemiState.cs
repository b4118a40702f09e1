/*
 * Halves the target's Atk and Dfn on the first end-of-task call and restores them at end of turn.
 */
using BattleSystem;
using Cysharp.Threading.Tasks;
namespace BattleSkill
{
    class SutemiState : StateScript
    {
        // 効果が開始してからターンを参照
        int n = 0;

        /// <summary>
        /// The real amounts taken from Atk and Dfn, added back in endTurn.
        /// </summary>
        int adebuff;
        int ddebuff;

        public override async UniTask endTask(StateArgs args)
        {
            await UniTask.Yield();
            // n stops later calls from halving the stats again.
            if (n == 0)
            {
                var st = args.state.target.battleStatus;
                // Truncation leaves odd values with the larger half, e.g. Atk 51 loses 25 and
                // becomes 26.
                adebuff = (int)(st.Atk * 0.5f);
                ddebuff = (int)(st.Dfn * 0.5f);
                int beforeAtk = st.Atk;
                int beforeDfn = st.Dfn;
                st.Atk -= adebuff;
                st.Dfn -= ddebuff;
                 // Recomputed from the before values so the restore matches the stat's real
                 // change.
                 adebuff = beforeAtk - st.Atk;
                 ddebuff = beforeDfn - st.Dfn;
                await args.logView.Show($"{args.state.target.name}にデバフ！Atk:{st.Atk} " +
                    $"Dfn:{st.Dfn}");
            }
            n++;
        }

        /// <summary>
        /// Restores the stats, logs them and removes the state.
        /// </summary>
        public override async UniTask endTurn(StateArgs args)
        {
            await UniTask.Yield();
            var st = args.state.target.battleStatus;
            st.Atk += adebuff;
            st.Dfn += ddebuff;
            await args.logView.Show($"{args.state.target.name}のデバフ解除！Atk:{st.Atk} " +
                   $"Dfn:{st.Dfn}");
            args.state.target.RemState(args.state);
        }
    }
}
