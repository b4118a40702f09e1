/*
 * Both overrides finish at once without touching status or removing the state, so any effect of
 * ChuState lies outside these two methods.
 */
using UnityEngine;
using BattleSkill;
using BattleSystem;
using Cysharp.Threading.Tasks;

namespace BattleSkill
{
    /// <summary>
    /// 状態「ChuState」
    /// link:BattleSystem.MagicList.Chu
    /// </summary>
    class ChuState : StateScript
    {

        public override async UniTask endTask(StateArgs args)
        {
            await UniTask.CompletedTask;
        }
        public override async UniTask endTurn(StateArgs args)
        {
            await UniTask.CompletedTask;
        }
    }
}
