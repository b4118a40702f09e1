/*
 * Self skill using the opposite slot rule to Bet. An odd zero-based timeline slot grants
 * CallBuffState and an even one grants CallDebuffState, applied to the caster.
 */
using BattleSystem;
using System;
using UnityEngine;

namespace BattleSkill
{
     //ランダム効果付与
    class Call : MagicScript
    {
         public override TargetType targetType => TargetType.Self;

        override public async Cysharp.Threading.Tasks.UniTask exec(ActionArgs args)
        {
            var v = args.effectView.Show(args.task.user, "CFXCALL");
            await args.logView.Show("運命に身を委ねてコールする！");
            // index counts the slots before this task; if the task is absent, it equals the list
            // length. Example: the first slot gives 0, which is even, so CallDebuffState is
            // applied.
            int index = 0;
            foreach(var task in args.timeline.tasks){
                if(args.task == task){
                    break;
                }

                index++;

            }

            StateData stateData = null;
            //自分が奇数番ならば攻撃上昇が付与される
            if(index%2==1){
            stateData = StateList.getData( "CallBuffState");
            }else{
                stateData = StateList.getData( "CallDebuffState");
            }
            State s = new State(args.task.user, stateData);
            
            args.task.user.AddState(s);

            await v;

           
        }

       
    }
}
