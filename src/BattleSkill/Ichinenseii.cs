/*
 * Attack with all damage parameters at zero that afterwards gives the user an IchinenseiiState.
 */
using Cysharp.Threading.Tasks;
#nullable enable


namespace BattleSkill
{
    class Ichinenseii : BattleSystem.AttackScript
    {
        public override async UniTask exec(BattleSystem.ActionArgs args)
        {
            var ef = args.effectView.Show(args.task.target, "CFX一念誠意");
            await args.logView.Show("感謝の一万回正拳突き!");
            var sd = StateList.getData("IchinenseiiState");
            var damage = await args.task.target.Damage(args.task, args, 0, 0, 0, 0);
			// The state is added after Damage returns, so it is not in the user's state list while
			// this hit is computed.
			var s = new BattleSystem.State(args.task.user, sd);
            args.task.user.AddState(s);
            await args.damageView.Show(damage);
            await ef;


        }
    }
}
