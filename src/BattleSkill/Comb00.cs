/*
 * Combo attack whose factor is action.factor times the number of Comb00State states on the user,
 * including the one just added.
 */
using Cysharp.Threading.Tasks;

using BattleSystem;
#nullable enable


namespace BattleSkill
{
    class Comb00 : BattleSystem.AttackScript
    {
        public override async UniTask exec(BattleSystem.ActionArgs args)
        {
            var defender = args.task.target;

            var sd = StateList.getData("Comb00State");
            var comb = new BattleSystem.State(args.task.user, sd);

            // The state is added before counting, so the first use counts 1: an action factor of
            // 20 gives 20, and with two earlier stacks still present it gives 60.
            args.task.user.AddState(comb);
            int cnt = 0;
            foreach(var state in args.task.user.battleStatus.states)
            {
                // Stacks are matched by State.name, which comes from the StateData, so that data's
                // name must equal this string for them to count.
                if(state.name == "Comb00State")
                {
                    cnt++;
                }
            }


            var ef = args.effectView.Show(args.task.target, "CFXComb 00");
            await args.logView.Show("連続してコンボを繫ぐ！");
           
            var damage = await defender.Damage(args.task, args, 0, 0, 0, args.task.action.factor * (cnt));
            await args.damageView.Show(damage);
            await ef;
        }
    }

}
