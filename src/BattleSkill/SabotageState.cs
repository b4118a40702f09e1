/*
 * On the first end-of-task call, lowers two different, randomly picked stats of the target by 30%
 * each. At end of turn it restores them and removes the state. endTask picks the two indices and
 * calls buff for each, and buff records each real drop in debuffs. resetSt later adds those
 * amounts back. In both switches, indices 0 to 3 stand for Atk, Dfn, Matk and Mdfn.
 */
using BattleSystem;
using Cysharp.Threading.Tasks;
namespace BattleSkill
{
    class SabotageState : StateScript
    {
        int n = 0;
        /// <summary>
        /// One slot per stat index; only the two chosen slots are written.
        /// </summary>
        int[] debuffs = new int[4];
        /// <summary>
        /// Chosen once and kept, so endTurn restores the same two stats.
        /// </summary>
        int index1;
        int index2;

        /// <summary>
        /// Lowers the stat at index by 30%, rounded down, e.g. Atk 55 drops 16 to 39; any other
        /// index does nothing.
        /// </summary>
        private async UniTask buff(Actor target,StateArgs args, int index)
        {
            var st = target.battleStatus;
            float rate = 0.3f;
            switch (index)
            {
                case 0:
                    int atkDrop = (int)(st.Atk * rate);
                    int beforeAtk = st.Atk;
                    st.Atk -= atkDrop;
                    // Stores the real difference rather than atkDrop, so the undo matches the
                    // value the stat actually reached.
                    debuffs[index] = beforeAtk - st.Atk;

                    await args.logView.Show($"{target.name}の攻撃力がさがった！");
                    break;

                case 1:
                    int dfnDrop = (int)(st.Dfn * rate);
                    int beforeDfn = st.Dfn;
                    st.Dfn -= dfnDrop;
                    debuffs[index] = beforeDfn - st.Dfn;

                    await args.logView.Show($"{target.name}の防御力がさがった！");
                    break;

                case 2:
                    int matkDrop = (int)(st.Matk * rate);
                    int beforeMatk = st.Matk;
                    st.Matk -= matkDrop;
                    debuffs[index] = beforeMatk - st.Matk;

                    await args.logView.Show($"{target.name}の魔法攻撃力がさがった！");
                    break;

                case 3:
                    int mdfnDrop = (int)(st.Mdfn * rate);
                    int beforeMdfn = st.Mdfn;
                    st.Mdfn -= mdfnDrop;
                    debuffs[index] = beforeMdfn - st.Mdfn;

                    await args.logView.Show($"{target.name}の魔法防御力がさがった！");
                    break;
                default:
                    break;

            }
        }

        /// <summary>
        /// Adds back the amount buff recorded for the same index; an index buff never touched adds
        /// the array's default 0.
        /// </summary>
        private void resetSt(Actor target, int index)
        {
            var st = target.battleStatus;
            switch (index)
            {
                case 0:
                    st.Atk += debuffs[index];
                    break;

                case 1:
                    st.Dfn += debuffs[index];
                    break;

                case 2:
                    st.Matk += debuffs[index];
                    break;

                case 3:
                    st.Mdfn += debuffs[index];
                    break;
                default:
                    break;
            }
        }

        public override async UniTask endTask(StateArgs args)
        {
            if (n == 0)
            {
                await args.logView.Show("ランダムなステータスがダウン！");
                System.Random rnd = new System.Random();
                index1 = rnd.Next(4);
                // Adding 1 to 3 before the modulo keeps index2 always different from index1, e.g.
                // index1 3 with Next 2 gives (3+1+2)%4 = 2.
                index2 = (index1 + 1 + rnd.Next(3)) % 4;

                await buff(args.state.target, args, index1);
                await buff(args.state.target, args, index2);
            }

            n++;
        }

        public override async UniTask endTurn(StateArgs args)
        {
            await args.logView.Show($"破壊工作解除！");
            resetSt(args.state.target, index1);
            resetSt(args.state.target, index2);
            args.state.target.RemState(args.state);
        }
    }
}
