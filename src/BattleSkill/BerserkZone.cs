/*
 * Attack skill whose factor grows with the HP the user has lost, at 1 point of factor per 7 HP
 * missing.
 */
using Cysharp.Threading.Tasks;
#nullable enable


namespace BattleSkill
{
    class BerserkZone : BattleSystem.AttackScript
    {

        public override BattleSystem.TargetType targetType { get { return BattleSystem.TargetType.Enemy; } }

        public override async UniTask exec(BattleSystem.ActionArgs args)
        {
            var defender = args.task.target;


            // Example: MaxHp 100 and Hp 30 give 70 / 7 = 10, so the factor passed is 11; at full
            // HP it is 1.
            int Factor = (args.task.user.battleStatus.MaxHp - args.task.user.battleStatus.Hp) / 7;

            // HP above MaxHp would make the value negative, so it is clamped and the factor never
            // drops below 1.
            if(Factor < 0)
            {
                Factor = 0;
            }

            await args.logView.Show("受けたダメージを力に技を放つ！");

            var ef = args.effectView.Show(defender, "CFXベルセルクゾーン");
            var damage = await defender.Damage(args.task, args, 0, 0, 0, Factor + 1);
            await args.damageView.Show(damage);
			await ef;
        }
    }
}
