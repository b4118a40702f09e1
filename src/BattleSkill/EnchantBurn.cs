/*
 * A sub-magic that switches the current task's element to Burn, then logs that the skill gained
 * it.
 */
using UnityEngine;
using BattleSystem;
using Cysharp.Threading.Tasks;

namespace BattleSkill
{
    class EnchantBurn : SubMagicScript
    {
        public override async UniTask exec(ActionArgs args)
        {
            args.task.element = BattleSystem.ElementType.Burn;

            await args.logView.Show("スキルに燃焼属性が付与された！");
        }
    }
}
