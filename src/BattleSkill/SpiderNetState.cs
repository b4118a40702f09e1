/*
 * On the first end-of-task call, doubles whichever of the target's Atk, Dfn, Matk and Mdfn is
 * lowest. At end of turn it subtracts that gain and removes the state. s records which stat was
 * raised and buff1 records by how much, so endTurn undoes only that one stat.
 */
using BattleSystem;
using Cysharp.Threading.Tasks;
using UnityEngine;
namespace BattleSkill
{
    class SpiderNetState : StateScript
    {
        int n = 0;

        //蜘蛛の糸で上昇したパラメタと、その値
        string s = "";

        /// <summary>
        /// Holds the real gain, e.g. Matk 40 doubled to 80 leaves 40 here.
        /// </summary>
        int buff1 = 0;

        public override async UniTask endTask(StateArgs args)
        {
            await UniTask.Yield();
            if (n == 0)
            {
                // The branches test Atk, Dfn, Matk and Mdfn in that order, so on a tie the
                // earliest wins, e.g. Dfn and Mdfn both at 30 raises Dfn.
                var st = args.state.target.battleStatus;
                //最小値のものを見つける
                if (st.Atk == Mathf.Min(st.Atk, st.Dfn, st.Matk, st.Mdfn))
                {
                    s = "a";
                    buff1 = st.Atk;
                    st.Atk += buff1;
                    // The new value minus the old one, which is still in buff1, gives the real
                    // gain.
                    buff1 = st.Atk - buff1;

                    await args.logView.Show($"Atk上昇: {st.Atk}");
                }
                else if (st.Dfn == Mathf.Min(st.Atk, st.Dfn, st.Matk, st.Mdfn))
                {
                    s = "d";
                    buff1 = st.Dfn;
                    st.Dfn += buff1;
                    buff1 = st.Dfn - buff1;

                    await args.logView.Show($"Dfn上昇: {st.Dfn}");
                }
                else if (st.Matk == Mathf.Min(st.Atk, st.Dfn, st.Matk, st.Mdfn))
                {
                    s = "ma";
                    buff1 = st.Matk;
                    st.Matk += buff1;
                    buff1 = st.Matk - buff1;

                    await args.logView.Show($"Matk上昇: {st.Matk}");
                }
                else if (st.Mdfn == Mathf.Min(st.Atk, st.Dfn, st.Matk, st.Mdfn))
                {
                    s = "md";
                    buff1 = st.Mdfn;
                    st.Mdfn += buff1;
                    buff1 = st.Mdfn - buff1;

                    await args.logView.Show($"Mdfn上昇: {st.Mdfn}");
                }
            }
            n++;

        }

        public override async UniTask endTurn(StateArgs args)
        {
            await args.logView.Show($"蜘蛛の糸が解除！");

            var st = args.state.target.battleStatus;
            // s is still empty if endTask never ran its first branch, and then no stat changes.
            if (s == "a")
            {
                st.Atk -= buff1;
            }
            if (s == "d")
            {
                st.Dfn -= buff1;

            }
            if (s == "ma")
            {
                st.Matk -= buff1;

            }
            if (s == "md")
            {
                st.Mdfn -= buff1;

            }
            await UniTask.Yield();
            args.state.target.RemState(args.state);
        }
    }

}
