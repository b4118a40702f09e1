/*
 * Defensive skill that adds a DualProtectState to the user, then plays an effect and two log
 * lines, the second of which names the user.
 */
using Cysharp.Threading.Tasks;
#nullable enable


namespace BattleSkill
{
    class DualProtect : BattleSystem.AttackScript
    {
        public override async UniTask exec(BattleSystem.ActionArgs args)
        {
            var sd = StateList.getData("DualProtectState");
            var dualProtect = new BattleSystem.State(args.task.user, sd,null);
            args.task.user.AddState(dualProtect);

			var ef = args.effectView.Show(args.task.user, "CFXデュアルプロテクト");
			await args.logView.Show("防御の構えをとる！");
            await args.logView.Show(args.task.user.name + " に2回分のダメージ軽減状態が付与された！");
			await ef;

		}
    }
}
