/*
 * Enemy attack with the Crystal element; the effect starts before the log and is awaited only
 * after the damage has been shown.
 */
using Cysharp.Threading.Tasks;
#nullable enable


namespace BattleSkill
{
    class EnemyClystalAttack : BattleSystem.AttackScript
    {
        public override async UniTask exec(BattleSystem.ActionArgs args)
        {
			var ef = args.effectView.Show(args.task.target, "CFX敵結晶");
            await args.logView.Show("敵の結晶攻撃！");
            var damage = await args.task.target.Damage(args.task, args, 0, 0, 0, 0, BattleSystem.ElementType.Crystal);
            await args.damageView.Show(damage);
			await ef;
		}
    }
}
