/*
 * At end of turn it starts the target's effect without waiting for it, then logs and applies
 * damage through target.Damage with the state's stored task and all numeric arguments zero. It
 * shows that damage, removes the state and only then waits for the effect.
 */
using UnityEngine;
using BattleSkill;
using BattleSystem;
using Cysharp.Threading.Tasks;

namespace BattleSkill
{
    /// <summary>
    /// 状態「AtomicOneState」
    /// link:BattleSystem.MagicList.AtomicOne
    /// </summary>
    class AtomicOneState : StateScript
    {
        public override async UniTask endTurn(StateArgs args)
        {
            var effectTask = args.effectView.Show(args.state.target, "CFXアトミックワン");
            await args.logView.Show("I am ...");

            var damage = await args.state.target.Damage(args.state.task, args, 0, 0, 0, 0, ElementType.Nomal);
            await args.damageView.Show(damage);
            args.state.target.RemState(args.state);
            await effectTask;
        }
    }
}
