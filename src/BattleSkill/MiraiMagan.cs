/*
 * When the state's user selects an action, sets that user's vision to 2 and logs the activation
 * with its note on enemy actions.
 */
using UnityEngine;
using BattleSystem;
using Cysharp.Threading.Tasks;

namespace BattleSkill
{
    class MiraiMagan : StateScript
    {
        public override async UniTask OnSelectAction(StateArgs args)
        {
            args.state.user.vision = 2;
            await args.logView.Show(
                $"{args.state.user.name} の 未来視の魔眼 発動！" +
                $"\n開示される敵の行動が1つ増える"
            );
        }
    }
}
