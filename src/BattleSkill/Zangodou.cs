/*
 * Five-hit attack on the task's target, plus ZangodouSub, a single-hit version. exec loops five
 * times, starting the effect and the damage view without awaiting them and pausing 500 ms between
 * hits, so each view overlaps the next hit.
 */
using BattleSystem;
using System;
using UnityEngine;

namespace BattleSkill
{
  // 5連撃。刀らしい
    class Zangodou : AttackScript
    {
        AttackData sub;

        public override Cysharp.Threading.Tasks.UniTask beforeExec(ActionArgs args)
        {
            // A default UniTask is already completed, so nothing is done before exec.
            return default;
        }

        async override public Cysharp.Threading.Tasks.UniTask exec(ActionArgs args)
        {
           await args.logView.Show("目にもとまらぬ5連撃！" );
           for(int i=0; i<5; i++){
                Actor target = args.task.target;
                args.effectView.Show(target, "CFX残五道");
                // Only the damage call is awaited, and the target is read again on every hit.
                var damage = await target.Damage(args.task, args, 0, 0, 0, 0, ElementType.Nomal );
                args.damageView.Show(damage);
                await Cysharp.Threading.Tasks.UniTask.Delay(500);
           }
        }

       
    }

    class ZangodouSub : AttackScript
    {

       

       async override public Cysharp.Threading.Tasks.UniTask exec(ActionArgs args)
        {
            await args.logView.Show("連続攻撃だ！" );
            var damage = await args.task.target.Damage(args.task, args, 0, 0, 0, 0, ElementType.Nomal );
            await args.damageView.Show(damage);
        }
    }
}
