/*
 * Attack skill that hits the target with the sum of the user's four battle stats as attack and 0
 * defence, then shows the damage.
 */
using Cysharp.Threading.Tasks;
#nullable enable


namespace BattleSkill
{
    class AssaultArmor : BattleSystem.AttackScript
    {
        public override async UniTask exec(BattleSystem.ActionArgs args)
        {

            var attacker = args.task.user;

            // Example: Atk 12, Dfn 8, Matk 10, Mdfn 6 gives an attack value of 36.
            int Atk = attacker.battleStatus.Atk + attacker.battleStatus.Dfn + attacker.battleStatus.Matk + attacker.battleStatus.Mdfn;
            await args.logView.Show("すべての力を爆発させる！");
            args.effectView.Show(args.task.target, "CFXアサルトアーマー");

            var damage = await args.task.target.Damage(args.task, args, Atk, 0);
            await args.damageView.Show(damage);
        }
    }
}
