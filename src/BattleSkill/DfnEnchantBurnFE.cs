/*
 * Field effect that gives the user the Burn element if its element is still ElementType.Nomal,
 * then adds DfnEnchantBurnFEState linked to this task. A user with another element keeps that
 * element and gets no state.
 */
using BattleSystem;
using System;
using UnityEngine;

namespace BattleSkill
{
    class DfnEnchantBurnFE : FieldEffectScript
    {

        override async public Cysharp.Threading.Tasks.UniTask exec(ActionArgs args)
        {
            
          
            await args.logView.Show(args.task.user.name + "に燃焼属性が付与される！");


                // Unlike the attack version, this changes the actor itself rather than the task.
                if(args.task.user.element == ElementType.Nomal){
                    args.task.user.element = ElementType.Burn;

                    StateData stateData = StateList.getData( "DfnEnchantBurnFEState");
                    State s = new State(args.task.user, stateData, args.task);
            
                    args.task.user.AddState(s);
                    

                    
                }else{
                    await args.logView.Show("しかし別の属性をもっていた！");
                }

           


        }

       
    }
}
