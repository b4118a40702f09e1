/*
 * Single-target attack: it plays an effect on the target, logs a line, deals damage with all four
 * numeric arguments zero and the Nomal element, shows the result, then waits for the effect.
 */
using BattleSystem;
using System;
using UnityEngine;

namespace BattleSkill
{
    //貪欲な一撃
    class Arlequin : MagicScript
    {

        override async public Cysharp.Threading.Tasks.UniTask exec(ActionArgs args)
        {
            var v = args.effectView.Show(args.task.target, "CFXアルルカン");
            await args.logView.Show("自らをも飲み込む強欲の一撃！");
            var damage = await args.task.target.Damage(args.task, args, 0, 0, 0, 0, ElementType.Nomal );
            await args.damageView.Show(damage);

            await v;
            
        }

       
    }
}
