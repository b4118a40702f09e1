/*
 * Defines the argument bundles and base classes for skill and field-effect scripts.
 * SkillScriptArgs carries the timeline and the battle views; ActionArgs adds the Task being run,
 * and StateArgs adds the State being processed. ActionScript is a ScriptableObject that requires
 * exec, while beforeExec and OnSousai default to waiting one frame, targetType defaults to a
 * single enemy, and Chu defaults to false. The derived abstract classes add nothing, except
 * SubMagicScript, which targets Self.
 */
using Cysharp.Threading.Tasks;

using DG.Tweening;


using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

using BattleView;



namespace BattleSystem
{
    /// <summary>
    /// スキルの効果追記用のクラス
    /// </summary>

    public class SkillScriptArgs
    {

        public Timeline timeline;
        public TimelineView timelineView;
        public LogView logView;
        public EffectView effectView;
        public DamageView damageView;
        public HealView healView;
        /// <summary>
        /// The parameters come in the order timeline, logView, timelineView, effectView,
        /// damageView, healView, and both derived constructors pass theirs in that order.
        /// </summary>
        public SkillScriptArgs(Timeline timeline, LogView logView, TimelineView timelineView, EffectView effectView, DamageView damageView, HealView healView)
        {
            this.logView = logView;
            this.timeline = timeline;
            this.timelineView = timelineView;
	        this.effectView = effectView;
            this.damageView = damageView;
            this.healView = healView;

        }
    }
    public class ActionArgs : SkillScriptArgs
    {

        /// <summary>
        /// The action being executed; skills read the user, target, teams, time and action.factor
        /// from it.
        /// </summary>
        public Task task;

        public ActionArgs(Task task, Timeline timeline, LogView logView, TimelineView timelineView, EffectView effectView, DamageView damageView, HealView healView) : base(timeline, logView, timelineView, effectView,damageView, healView)
        {

            this.task = task;


        }

    }
    public class StateArgs : SkillScriptArgs
    {
        /// <summary>
        /// The state whose hook is running; State.endTurn and the other HP-guarded hooks read
        /// args.state.target from it.
        /// </summary>
        public State state;
        public StateArgs(State state, Timeline timeline, LogView logView, TimelineView timelineView, EffectView effectView, DamageView damageView, HealView healView) : base(timeline, logView, timelineView, effectView, damageView, healView)
        {

            this.state = state;

        }

    }

    public abstract class ActionScript : ScriptableObject
    {

        /// <summary>
        /// Skills override this to target all enemies or themselves.
        /// </summary>
        public virtual TargetType targetType { get { return TargetType.Enemy; } }

        /// <summary>
        /// Among the scripts shown, only ChuDance overrides this to return true.
        /// </summary>
        public virtual bool Chu { get { return false; } }

        /// <summary>
        /// The default hook yields one frame and does nothing else, so callers can always await it.
        /// </summary>
        public virtual async UniTask beforeExec(ActionArgs args)
        {
            await UniTask.Yield();
        }
        public abstract UniTask exec(ActionArgs args);

        /// <summary>
        /// The default waits one frame; among the skills shown, only Konoha overrides it.
        /// </summary>
        public virtual async UniTask OnSousai(ActionArgs args)
        {
            await UniTask.Yield();
        }
    }

    /// <summary>
    /// 各技に対する処理のクラス
    /// </summary>
    public abstract class SkillScript : ActionScript
    {

    }
    public abstract class AttackScript : SkillScript
    {

    }
    public abstract class MagicScript : SkillScript
    {

    }

    public abstract class ItemScript : SkillScript
    {

    }

    public abstract class SubMagicScript : SkillScript
    {
        /// <summary>
        /// Sub-magic defaults to targeting its user instead of an enemy.
        /// </summary>
        public override TargetType targetType { get { return TargetType.Self; } }
    }

    public abstract class FieldEffectScript : SkillScript
    {

    }

}
