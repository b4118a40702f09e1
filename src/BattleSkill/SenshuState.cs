/*
 * At end of turn, deals one damage hit to the target and removes the state. The hit's factor
 * starts at the action's factor and grows 1.5 times for the state's task and each following task
 * of the same user. Counting stops at the first task of another user.
 */
using BattleSystem;
using Cysharp.Threading.Tasks;
namespace BattleSkill
{
    class SenshuState : StateScript
    {
        public override async UniTask endTurn(StateArgs args)
        {
            float factor = args.state.task.action.factor;
            bool isAfter = false;
            foreach (var task in args.timeline.tasks)
            {
                if (task == args.state.task) isAfter = true;
                if (isAfter && task.user == args.state.user)
                {
                    // E.g. factor 2 with the state's task and one more own task right after gives
                    // 2 × 1.5 × 1.5 = 4.5, passed on as 4.
                    factor *= 1.5f;
                }
                if (isAfter && task.user != args.state.user) break;
            }
            var efc = args.effectView.Show(args.state.target, "CFX一日千秋", false);
            await args.logView.Show("ターンの最後のだめーじをくらぇぇぇ");
            var damage = await args.state.target.Damage(args.state.task, args, 0, 0, 0, (int)factor, ElementType.Nomal);
            await args.damageView.Show(damage);
            args.state.target.RemState (args.state);
            await efc;
        }
    }
}
