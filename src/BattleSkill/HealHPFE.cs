/*
 * Field effect that heals the user by a fixed 10 through Heal, then shows the healed result in the
 * heal view.
 */
using BattleSystem;
using System;
using UnityEngine;

namespace BattleSkill
{
    //スキル実行時HP回復
    class HealHPFE : FieldEffectScript
    {
     
        async override public Cysharp.Threading.Tasks.UniTask exec(ActionArgs args)
        {
            await args.logView.Show("HPが回復する！");

            int actualFactor = 10;
            var healt = await args.task.user.Heal(actualFactor);
            await args.healView.Show(healt);
            
        }

       
    }
}
