/*
 * A sub-magic that switches the current task's element to Crystal, then logs that the skill gained
 * it.
 */
using UnityEngine;
using BattleSystem;
using Cysharp.Threading.Tasks;

namespace BattleSkill
{
    class EnchantCrysta : SubMagicScript
    {
        public override async UniTask exec(ActionArgs args)
        {
            args.task.element = BattleSystem.ElementType.Crystal;

            await args.logView.Show("スキルに結晶属性が付与された！");
        }
    }
}
