/*
 * Skill with Chu set to true: it gives the user a ChuState with a null task, logs a line, and
 * deals no damage.
 */
using Cysharp.Threading.Tasks;

using BattleSystem;
#nullable enable


namespace BattleSkill
{
    class ChuDance : BattleSystem.AttackScript
    {
        public override bool Chu { get { return true; } }
        public override async UniTask exec(BattleSystem.ActionArgs args)
        {
            var sd = StateList.getData("ChuState");
            var chu = new BattleSystem.State(args.task.user, sd,null);
            args.task.user.AddState(chu);

            await args.logView.Show("敵を巻き込み踊り出す！");
        }
    }
}
