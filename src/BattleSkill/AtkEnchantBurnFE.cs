/*
 * Field effect that changes the current task's attack element to Burn, but only when it is still
 * ElementType.Nomal. Any other element is kept, and a second message says so.
 */
using BattleSystem;
using System;
using UnityEngine;

namespace BattleSkill
{
    //ファイアーストロングは、使ったターンのみ攻撃に燃焼属性の付与
    class AtkEnchantBurnFE : FieldEffectScript
    {
        override public async Cysharp.Threading.Tasks.UniTask exec(ActionArgs args)
        {
            
          
            await args.logView.Show("燃焼属性が付与される！");

                // This changes the task, not the actor, so only this action carries Burn.
                if(args.task.element == ElementType.Nomal){
                    args.task.element = ElementType.Burn;
                }else{
                    await args.logView.Show("しかし別の属性が付与されていた！");
                }

           


        }

       
    }
}
