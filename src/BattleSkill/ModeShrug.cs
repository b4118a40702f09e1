/*
 * Fixed 40-point hit that lowers the target's HP directly, without calling its Damage method, then
 * shows a Damage record of 40.
 */
using Cysharp.Threading.Tasks;
#nullable enable


namespace BattleSkill
{
    class ModeShrug : BattleSystem.AttackScript
    {
        public override async UniTask exec(BattleSystem.ActionArgs args)
        {
            var ef = args.effectView.Show(args.task.target, "CFXモードシュラッグ");
            await args.logView.Show("安定した一撃が迸る！");
            var defender = args.task.target;


            // There is no clamp here, so HP can go below 0.
            defender.battleStatus.Hp -= 40;

            await  args.damageView.Show(new BattleSystem.Damage(defender, 40));
			await ef;
		}
    }
}
