/*
 * Gives both the user and the target a DeathDanceState built from the same data, and records the
 * user as the user of each state.
 */
using Cysharp.Threading.Tasks;
#nullable enable


namespace BattleSkill
{
    class DanceOfDeath : BattleSystem.AttackScript
    {
        public override async UniTask exec(BattleSystem.ActionArgs args)
        {
			// Both effects start before the log and are awaited only after both states have been
			// added.
			var ef = args.effectView.Show(args.task.user, "CFX死の舞踏");
			var ef2  = args.effectView.Show(args.task.target, "CFX死の舞踏");
            await args.logView.Show("死の呪いがすべてを蝕む！");

            var sd = StateList.getData("DeathDanceState");

            var us = new BattleSystem.State(args.task.user, sd,null);
            args.task.user.AddState(us);

            var ta = new BattleSystem.State(args.task.user, sd, null);
            args.task.target.AddState(ta);

			await ef;
			await ef2;
		}
    }
}
