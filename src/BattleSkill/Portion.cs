/*
 * Heals the user by the action's factor and shows the result. After three uses of this script
 * instance, it removes the action from the user's items.
 */
using BattleSystem;
using System;
using UnityEngine;

namespace BattleSkill
{
    // 体力を回復
    class Portion : ItemScript
    {
        /// <summary>
        /// Counts down once per exec; the action is removed on the third use.
        /// </summary>
        int limit = 3;
        async override public Cysharp.Threading.Tasks.UniTask exec(ActionArgs args)
        {

            await args.logView.Show($"HPが{args.task.action.factor}回復！");

            var healt = await args.task.user.Heal(args.task.action.factor);
            await args.healView.Show(healt);

            limit--;
            if(limit == 0){
                 args.task.user.items.remAction(args.task.action);
            }
        }

       
    }
}
