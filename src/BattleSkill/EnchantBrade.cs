/*
 * Attack skill whose factor rises with how many states the user carries.
 */
using Cysharp.Threading.Tasks;
#nullable enable


namespace BattleSkill
{
    class EnchantBrade : BattleSystem.AttackScript
    {
        public override async UniTask exec(BattleSystem.ActionArgs args)
        {
			var ef = args.effectView.Show(args.task.target, "CFXエンチャントブレード");
            await args.logView.Show("状態異常を力に技を放つ！");
            // The count starts at 1 and adds 1 per state: 3 states with an action factor of 10
            // give 10 × 4 = 40.
            int factor = 1;
            foreach (BattleSystem.State state in args.task.user.battleStatus.states )
            {
                factor += 1;
            }
            int factorAtk = args.task.action.factor * factor;
            var damage = await args.task.target.Damage(args.task, args, 0, 0, 0, factorAtk);
            await args.damageView.Show(damage);
			await ef;
        }
    }
}
