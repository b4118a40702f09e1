/*
 * When the state's target is not a member of the acting task's user team, raises the target's Sat
 * by 5 and logs that the skill fired and the rise.
 */
using UnityEngine;
using BattleSystem;
using Cysharp.Threading.Tasks;

namespace BattleSkill
{
    class Edenize : StateScript
    {
        public override async UniTask OnSousai(Task task, StateArgs args)
        {
            if (!task.userTeam.isMember(args.state.target))
            {
                args.state.target.battleStatus.Sat += 5;

                await args.logView.Show($"{args.state.target.name} の Edenize 発動！");
                await args.logView.Show($"{args.state.target.name} の 会心率が5%上昇！");
            }
        }
    }
}
