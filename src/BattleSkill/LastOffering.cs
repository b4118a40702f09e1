/*
 * Self-targeting skill that deals damage to its own user, shows it, then adds a LastOfferingState.
 */
using Cysharp.Threading.Tasks;
#nullable enable


namespace BattleSkill
{
    class LastOffering : BattleSystem.AttackScript
    {
        public override BattleSystem.TargetType targetType { get { return BattleSystem.TargetType.Self; } }
        public override async UniTask exec(BattleSystem.ActionArgs args)
        {

			var ef = args.effectView.Show(args.task.target, "CFX最後の捧げもの");
			await args.logView.Show("HPを神に捧げて力をアップ！");
            
        
            // The damage goes to task.user rather than task.target, and the state is added only
            // after the hit and its display.
            var damage = await args.task.user.Damage(args.task, args, 0, 0, 0, 0);
            await args.damageView.Show(damage);
            var sd = StateList.getData("LastOfferingState");
            var lo = new BattleSystem.State(args.task.user, sd);

            args.task.user.AddState(lo);

			await ef;
		}
    }
}
