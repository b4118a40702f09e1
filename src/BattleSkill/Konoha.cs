/*
 * Counter skill: exec only logs a stance line, and the real work happens in OnSousai, which turns
 * matching opposing tasks back on their users.
 */
using Cysharp.Threading.Tasks;
#nullable enable


namespace BattleSkill
{
    class Konoha : BattleSystem.AttackScript
    {
        public override async UniTask exec(BattleSystem.ActionArgs args)
        {
            await args.logView.Show("カウンターの構えだ！");


		}

        public override async UniTask OnSousai(BattleSystem.ActionArgs args)
        {
            var ef = args.effectView.Show(args.task.user, "CFX木の葉返し");

            await args.logView.Show("遠慮はいらんぞ！");
            foreach (BattleSystem.Task task in args.timeline.tasks)
            {




                // Matches tasks at the same time from the other team that either target this user
                // as a single enemy or use Ally targeting; each match damages its own user, one at
                // a time in timeline order.
                if (task.time == args.task.time && task.userTeam != args.task.userTeam && ((task.action.targetType == BattleSystem.TargetType.Enemy && task.target == args.task.user) || task.action.targetType == BattleSystem.TargetType.Ally))
                {
                    await args.logView.Show(task.user.name + " の " + task.action.name + " が跳ね返された！");

                    int factor = args.task.action.factor;
                    // Passes the opposing task, not this one, together with this skill's factor.
                    var damage = await task.user.Damage(task, args, 0, 0, 0, factor);
                    await args.damageView.Show(damage);
                }
            }

            await ef;

        }
    }
}
