/*
 * Raises the target's Dfn by half on the first endTask call and records its Hp at that moment.
 * Each later endTask call compares Hp with that record, and once Hp has fallen it subtracts the
 * increase and removes the state.
 */
using UnityEngine;
using BattleSkill;
using BattleSystem;
using Cysharp.Threading.Tasks;

namespace BattleSkill
{
    /// <summary>
    /// 状態「AigisState」
    /// link:BattleSystem.MagicList.Aigis
    /// </summary>
    class AigisState : StateScript
    {
        private int n = 0;
        private int buff = 0;
        private int beforeHp = 0;

        public override async UniTask endTask(StateArgs args)
        {
            await UniTask.CompletedTask;

            var status = args.state.target.battleStatus;
            if (n == 0)//開始時のみ
            {
                // E.g. Dfn 45 gives (int)22.5 = 22 and Dfn 67. buff is then reset to the change
                // Dfn actually shows, so the later subtraction takes back exactly what was added.
                buff = (int)(status.Dfn * 0.5);
                var before = status.Dfn;
                status.Dfn += buff;
                buff = status.Dfn - before;
                beforeHp = status.Hp;
                await args.logView.Show(string.Format("防御力50%アップ！ Dfn:{0}", status.Dfn));
            }
            if (n > 0 && beforeHp > status.Hp)
            {
                //ダメージ受けた後防御力を戻す
                status.Dfn -= buff;
                await args.logView.Show(string.Format("ダメージを受け防御力アップが解除された！ Dfn:{0}", status.Dfn));
                args.state.target.RemState(args.state);
            }
            n++;
        }
    }
}
