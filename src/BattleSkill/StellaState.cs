/*
 * Counts end-of-task calls from 0. On the third call, when n is 2, it logs a line, deals a damage
 * hit to the target and removes the state. endTurn only yields.
 */
using BattleSystem;
using Cysharp.Threading.Tasks;
using UnityEngine;

namespace BattleSkill
{
    class StellaState : StateScript
    {
        // 効果が開始してからターンを参照
        int n = 0;

        public override async UniTask endTask(StateArgs args)
        {
            var st = args.state.target.battleStatus;

            // Any other value of n falls through with no effect.
            switch (n)
            {
                case 2:
                    await args.logView.Show("宇宙がぁうたってくれているぅ！");
                    var damage = await args.state.target.Damage(args.state.task, args, 0, 0, 0, 0, ElementType.Nomal);
                    await args.damageView.Show(damage);
                    args.state.target.RemState(args.state);
                    break;

                        
            }
            n++;
        }

        public override async UniTask endTurn(StateArgs args)
        {
            await UniTask.Yield();
        }
    }
}
