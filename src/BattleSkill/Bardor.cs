/*
 * Attack skill whose damage factor is a quarter of the user's current HP.
 */
using Cysharp.Threading.Tasks;
#nullable enable


namespace BattleSkill
{
    class Bardor : BattleSystem.AttackScript
    {
        public override async UniTask exec(BattleSystem.ActionArgs args)
        {
			// The effect starts first and is awaited last, so it plays while the log and damage
			// are shown.
			var ef = args.effectView.Show(args.task.target, "CFXバルドル");
            await args.logView.Show("体力を威力に技を放つ！");
            // Integer division: 130 HP gives a factor of 32.
            var damage = await args.task.target.Damage(args.task, args, 0,0,0, args.task.user.battleStatus.Hp / 4);
            await args.damageView.Show(damage);
			await ef;
        }
    }
}
