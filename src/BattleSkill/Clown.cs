/*
 * Single-target attack with zero numeric arguments and the Nomal element. The effect is started
 * but never awaited, so exec can finish before it ends.
 */
using BattleSystem;
using System;
using UnityEngine;

namespace BattleSkill
{
    // 戦闘中に連続しない
    class Clown : MagicScript
    {

        override async public Cysharp.Threading.Tasks.UniTask exec(ActionArgs args)
        {
            args.effectView.Show(args.task.target, "CFXクラウン");
            await args.logView.Show("自らの悲しみを胸に周囲を笑わせる！");
            var damage = await args.task.target.Damage(args.task, args, 0, 0, 0, 0, ElementType.Nomal );
            await args.damageView.Show(damage);
        }

       
    }
}
