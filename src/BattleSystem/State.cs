/*
 * Runtime instance of a status effect. It takes its name, help text and script from a StateData,
 * records the actor that applied it and an optional task, and forwards each battle hook to the
 * script. endTurn, beforeTask and endTask run only while args.state.target has HP above zero,
 * while OnSousai, OnSelectAction and the two damage hooks always run. The damage hooks return the
 * script's possibly changed amount, which lets states raise or lower damage dealt and taken.
 */
using Cysharp.Threading.Tasks;

namespace BattleSystem
{
    /// <summary>
    /// 状態のクラス
    /// </summary>
    public class State
    {
        public string name { get; }

        public string help { get; }

        /// <summary>
        /// The script object comes from the StateData, so every State made from the same data uses
        /// the same script.
        /// </summary>
        StateScript script { get; }

        public Actor user;
        /// <summary>
        /// The constructor does not set this; the guarded hooks read args.state.target, so the
        /// state passed in must have it set before they run.
        /// </summary>
        public Actor target;
        public Task task;


        /// <summary>
        /// task defaults to null; some skills pass null explicitly and others omit it.
        /// </summary>
        public State(Actor user, StateData data, Task task = null)
        {
            name = data.name;
            help = data.help;
            script = data.script;
            this.user = user;
            this.task = task;

        }



        /// <summary>
        /// ターン終了時の処理
        /// </summary>
        /// <param name="args"></param>
        /// <returns></returns>
        public async UniTask endTurn(StateArgs args)
        {

            
            // The guard reads args.state rather than this instance, so whichever state is in args
            // decides whether the hook runs; a target at 0 HP or below skips it.
            if (args.state.target.battleStatus.Hp > 0)
            {
                await script.endTurn(args);
            }
            

        }

        /// <summary>
        /// 行動開始直後の処理
        /// </summary>
        /// <param name="args"></param>
        /// <param name="currentTask"></param>
        /// <returns></returns>
        public async UniTask beforeTask(StateArgs args, Task currentTask)
        {
            if (args.state.target.battleStatus.Hp > 0)
            {
                await script.beforeTask(args, currentTask);
            }
            
        }

        /// <summary>
        /// 行動終了直後の処理
        /// </summary>
        /// <param name="args"></param>
        /// <returns></returns>
        public async UniTask endTask(StateArgs args)
        {
            if (args.state.target.battleStatus.Hp > 0)
            {
                await script.endTask(args);
            }
            
        }


        /// <summary>
        /// 相殺時の処理
        /// </summary>
        /// <param name="task"></param>
        /// <param name="args"></param>
        /// <returns></returns>
        public async UniTask OnSousai(Task task, StateArgs args)
        {
            // Unlike the turn and task hooks, this one runs whatever the target's HP.
            await script.OnSousai(task, args);
        }

        /// <summary>
        /// プレイヤーの行動を選択している時に呼ばれる
        /// </summary>
        /// <param name="args"></param>
        /// <returns></returns>
        public async UniTask OnSelectAction(StateArgs args)
        {
            await script.OnSelectAction(args);
        }
        /// <summary>
        /// Returns the damage after the script's adjustment; the base script returns it unchanged.
        /// </summary>
        public async UniTask<int> OnDealDamage(State state, Task task, SkillScriptArgs args, int damage)
        {
            return await script.OnDealDamage(state, task, args, damage);
        }

        public async UniTask<int> OnReciveDamage(State state, Task task, SkillScriptArgs args, int damage)
        {
            return await script.OnReciveDamage(state, task, args, damage);
        }

    }
}
