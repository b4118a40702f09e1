/*
 * Base ScriptableObject for state behaviour. Every hook is virtual and by default waits one frame,
 * and the damage hooks then return the amount unchanged. Derived state scripts override only the
 * hooks they need, and State forwards each call to them.
 */
using Cysharp.Threading.Tasks;
using UnityEngine;

namespace BattleSystem
{

    


    /// <summary>
    /// 状態追記用のクラス
    /// </summary>
    public abstract class StateScript : ScriptableObject
    {



        public virtual async UniTask endTurn(StateArgs args)
        {
            await UniTask.Yield();
        }

        public virtual async UniTask endTask(StateArgs args)
        {
            await UniTask.Yield();
        }

        public virtual async UniTask beforeTask(StateArgs args, Task currentTask)
        {
            await UniTask.Yield();
        }

        /// <summary>
        /// Default pass-through: 30 comes in and 30 goes out, after one frame.
        /// </summary>
        public virtual async UniTask<int> OnDealDamage(State state, Task task, SkillScriptArgs args, int damage)
        {
            await UniTask.Yield();
            return damage;
        }

        public virtual async UniTask<int> OnReciveDamage(State state, Task task, SkillScriptArgs args, int damage)
        {
            await UniTask.Yield();
            return damage;
        }

        public virtual async UniTask OnSousai(Task task, StateArgs args)
        {
            await UniTask.Yield();
        }

        public virtual async UniTask OnSelectAction(StateArgs args)
        {
            await UniTask.Yield();
        }

    }
}
