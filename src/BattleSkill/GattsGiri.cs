/*
 * Attack skill whose factor comes from time minus cost of the target's own task, when that task
 * sits before this one in the timeline.
 */
using Cysharp.Threading.Tasks;

using BattleSystem;
#nullable enable


namespace BattleSkill
{
    class GattsGiri : BattleSystem.AttackScript
    {
        public override async UniTask exec(BattleSystem.ActionArgs args)
        {
            var ef = args.effectView.Show(args.task.target, "CFXガッツ切り");
            await args.logView.Show("敵のSPを力に技を放つ");
            var isBefore = true;
            int sp = 0;
            // Tasks earlier in the list have a higher time, since Timeline sorts in descending
            // order; a later match overwrites sp, so the last one found before this task wins.
            foreach (BattleSystem.Task ts in args.timeline.tasks)
            {
                if (args.task == ts)
                {
                    isBefore = false;
                    continue;
                }
                if (isBefore)
                {
                    if(args.task.target == ts.user)
                    {
                        // Example: time 8 and cost 3 give sp 5, so an action factor of 10 makes
                        // the factor 51. With no match, sp stays 0 and the factor is 1.
                        sp = ts.time - ts.action.cost;
                    }
                }
            }
            int factor = args.task.action.factor * sp + 1;

            var damage = await args.task.target.Damage(args.task, args, 0, 0, 0, factor);
            await args.damageView.Show(damage);
			await ef;
		}
    }
}
