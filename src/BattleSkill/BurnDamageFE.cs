/*
 * Field effect that deals Burn damage, with the fixed arguments 1, 1, 0, 8, to whoever the current
 * action targets. The branch follows the action's targetType: one enemy, every member of the
 * target team, the user, or every member of the user's team. Single hits are shown one at a time;
 * team hits are collected into damages and shown as one list.
 */
using BattleSystem;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace BattleSkill
{
   // 固定値ダメージ
    class BurnDamageFE : FieldEffectScript
    {

      
        async override public Cysharp.Threading.Tasks.UniTask exec(ActionArgs args)
        {
            List<Damage> damages = new List<Damage>();
            await args.logView.Show("定数ダメージが与えられる！");
            ElementType element = ElementType.Burn;

            Damage d;

            // Any other target type matches no case and deals nothing.
            switch(args.task.action.targetType){
                case TargetType.Enemy:
                    d = await args.task.target.Damage(args.task, args, 1, 1, 0, 8, element);
                    await args.damageView.Show(d);
                    break;

                case TargetType.AllEnemies:
                     // foreach casts each member to Enemy here, while the AllFriends case casts to
                     // Player.
                     foreach(Enemy target in args.task.targetTeam.allMember){
                         d = await target.Damage(args.task, args, 1, 1, 0, 8, element);
                         damages.Add(d);
                     }
                     await args.damageView.Show(damages);
                    break;

                case TargetType.Self:
                    d = await args.task.user.Damage(args.task, args, 1, 1, 0, 8, element);
                    await args.damageView.Show(d);
                    break;

                case TargetType.AllFriends:
                     foreach(Player target in args.task.userTeam.allMember){
                         d = await target.Damage(args.task, args, 1, 1, 0, 8, element);
                         damages.Add(d);
                     }
                     await args.damageView.Show(damages);
                    break;
            }


        }

       
    }
}
