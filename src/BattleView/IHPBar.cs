/*
 * HP bar view contract: an awaitable update from previous to new HP out of max, and Destroy.
 */
using Cysharp.Threading.Tasks;

namespace BattleView
{
    public interface IHPBar
    {
        UniTask ChangeHPBar(int maxHP, int beforeHP, int afterHP);
        void Destroy();
    }
}
