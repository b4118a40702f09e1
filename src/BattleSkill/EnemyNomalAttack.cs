/*
 * Enemy attack with Damage's default arguments; the effect starts first and is awaited after the
 * damage display.
 */
using Cysharp.Threading.Tasks;
#nullable enable


namespace BattleSkill
{
    class EnemyNomalAttack : BattleSystem.AttackScript
    {
        public override async UniTask exec(BattleSystem.ActionArgs args)
        {
			var ef = args.effectView.Show(args.task.target, "CFX敵物理");
            await args.logView.Show("敵の攻撃！");
            var damage = await args.task.target.Damage(args.task, args);
            await args.damageView.Show(damage);
            await ef;
        }
    }
}
