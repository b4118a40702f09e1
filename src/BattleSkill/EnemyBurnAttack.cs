/*
 * Enemy attack with the Burn element and zero for every other parameter; the log is shown before
 * the effect starts, and the effect is awaited after the damage display.
 */
using Cysharp.Threading.Tasks;
#nullable enable


namespace BattleSkill
{
    class EnemyBurnAttack : BattleSystem.AttackScript
    {
        public override async UniTask exec(BattleSystem.ActionArgs args)
        {
            await args.logView.Show("敵の燃焼攻撃！");

			var ef = args.effectView.Show(args.task.target, "CFX敵燃焼");
			var damage = await args.task.target.Damage(args.task, args, 0, 0, 0, 0, BattleSystem.ElementType.Burn);
            await args.damageView.Show(damage);
			await ef;
		}
    }
}
