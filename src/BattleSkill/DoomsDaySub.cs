/*
 * Replacement action placed by DoomsDay. It deals Burn damage to the task's target with the fourth
 * numeric argument set to 10 and the others zero, shows the result, then waits for the effect.
 */
using BattleSystem;
using System;
using UnityEngine;

namespace BattleSkill
{
    class DoomsDaySub : MagicScript
    {
        override async public Cysharp.Threading.Tasks.UniTask exec(ActionArgs args)
        {
            var v = args.effectView.Show(args.task.target, "CFXDOOMSUB");
            await args.logView.Show("DoomsDayの効果によりスキルが威力10の燃焼ダメージに変化した！");
            var damage = await args.task.target.Damage(args.task, args, 0, 0, 0, 10, ElementType.Burn);
            await args.damageView.Show(damage);
            await v;
        }

      
        
    }
}
