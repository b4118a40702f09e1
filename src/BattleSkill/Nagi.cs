/*
 * Area attack aimed at all enemies: Team.Damage hits every active member of the target team, and
 * the list of results goes to the damage view.
 */
using Cysharp.Threading.Tasks;
#nullable enable


namespace BattleSkill
{
    class Nagi : BattleSystem.AttackScript

    {
        public override BattleSystem.TargetType targetType
        {
            get { return BattleSystem.TargetType.AllEnemies; }
        }
        public override async UniTask exec(BattleSystem.ActionArgs args)
        {
            var ef = args.effectView.Show(args.task.target, "CFX薙ぎ払い",true);
            await args.logView.Show("全てを薙ぎ払う一撃!");
			var damage = await args.task.targetTeam.Damage(args.task, args);
            await args.damageView.Show(damage);
			await ef;

        }
    }
}
