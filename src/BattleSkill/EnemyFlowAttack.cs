/*
 * Enemy attack with the Flow element; the effect starts before the log and is awaited only after
 * the damage has been shown.
 */
using Cysharp.Threading.Tasks;
#nullable enable


namespace BattleSkill
{
    class EnemyFlowAttack : BattleSystem.AttackScript
    {
        public override async UniTask exec(BattleSystem.ActionArgs args)
        {
            var ef = args.effectView.Show(args.task.target, "CFX敵流動");
            await args.logView.Show("敵の流動攻撃！");
			var damage = await args.task.target.Damage(args.task, args, 0, 0,0,0, BattleSystem.ElementType.Flow);
            await args.damageView.Show(damage);
            await ef;
        }
    }
}
