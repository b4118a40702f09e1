/*
 * A sub-magic that overwrites the current task's element with Flow, then logs the change.
 */
using BattleSystem;
using Cysharp.Threading.Tasks;

namespace BattleSkill
{
    class EnchantFlow : SubMagicScript
    {
        public override async UniTask exec(ActionArgs args)
        {
            args.task.element = BattleSystem.ElementType.Flow;

            await args.logView.Show("スキルに流動属性が付与された！");
        }
    }
}
