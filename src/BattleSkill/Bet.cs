/*
 * Self skill whose outcome depends on where this task sits on the timeline. An even zero-based
 * slot grants BetBuffState and an odd one grants BetDebuffState, both applied to the caster.
 */
using BattleSystem;
using System;
using UnityEngine;

namespace BattleSkill
{
    class Bet : MagicScript
    {
         public override TargetType targetType => TargetType.Self;

        async override public Cysharp.Threading.Tasks.UniTask exec(ActionArgs args)
        {
            var v = args.effectView.Show(args.task.user, "CFXBET");
            await args.logView.Show("運命に身を委ねてベットする！");
            // index is this task's zero-based slot; if the task is absent, index ends at the list
            // length. Example: the third slot gives 2, which is even, so the buff is applied.
            int index = 0;
            foreach(var task in args.timeline.tasks){
                if(args.task == task){
                    break;
                }

                index++;

            }

            //自分が偶数番ならば攻撃上昇が付与される
            StateData stateData = null;
            if(index%2 == 0){
                stateData = StateList.getData( "BetBuffState");
            }else{
                stateData = StateList.getData( "BetDebuffState");
            }
            State s = new State(args.task.user, stateData);
            
            args.task.user.AddState(s);

            await v;
        }

       
    }
}
