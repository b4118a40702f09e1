/*
 * Attack skill that starts an effect on the user without awaiting it, logs a line, then deals
 * damage with Damage's default arguments and shows it.
 */
using Cysharp.Threading.Tasks;
#nullable enable


namespace BattleSkill
{
    class Banana : BattleSystem.AttackScript
    {
        public override async UniTask exec(BattleSystem.ActionArgs args)
        {

            args.effectView.Show(args.task.user, "CFXVar77");


            await args.logView.Show("バナナ！");



            var damage = await args.task.target.Damage(args.task, args);
            await args.damageView.Show(damage);
        }
    }
}
