/*
 * Each beforeTask call sets the given task's element to Burn and counts limit down from 3. The
 * third call removes the state, and that third task still gets Burn.
 */
using UnityEngine;
using BattleSystem;

namespace BattleSkill
{
    /// <summary>
    /// 状態「BurnJamState」
    /// link:BattleSkill.ActionList.Jam
    /// </summary>
    class BurnJamState : StateScript
    {
        private int limit = 3;

        public override async Cysharp.Threading.Tasks.UniTask beforeTask(StateArgs args, Task currentTask)
        {
            currentTask.element = BattleSystem.ElementType.Burn;
            limit--;
            if(limit == 0)
            {
                args.state.target.RemState(args.state);
            }
            await args.logView.Show("燃焼属性が付与される！");
        }
    }
}
