/*
 * Self skill that damages the caster through its own task. The effect is started without being
 * awaited, and the damage result is not passed to a damage view.
 */
using BattleSystem;
using System;
using UnityEngine;

namespace BattleSkill
{
    class BloodHope : MagicScript
    {

        public override TargetType targetType => TargetType.Self;

         override async public Cysharp.Threading.Tasks.UniTask exec(ActionArgs args)
        {
            args.effectView.Show(args.task.user, "CFXブラッドホープ");
            await args.logView.Show("自らを傷つけ気分を向上させる！");
            await args.task.user.Damage(args.task, args, 0, 0, 0, 0, ElementType.Nomal );
        }

       
    }
}
