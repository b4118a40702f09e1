/*
 * Magic skills, each shown with its own effect and log line. Pain, Passion, Pheles, SevensSin and
 * Pinaka damage the target through Damage with all numeric arguments zero. Raise and Stella deal
 * no damage and only add states: Raise picks its state from its timeline position, and Stella
 * attaches StellaState to the target. Pinaka and Yasakani move their own task one slot earlier in
 * beforeExec, and Yasakani also adds YasakaniState to the user after its damage.
 */
using System;
using Cysharp.Threading.Tasks;
using UnityEngine;
using BattleSystem;

namespace BattleSkill
{
    /// <summary>
    /// スキル「Pain」
    /// link:BattleSkill.MagicList
    /// </summary>
    class Pain : MagicScript
    {
        /// <summary>
        /// Starts the effect, shows the log and damage, then waits for the effect.
        /// </summary>
        public override async UniTask exec(ActionArgs args)
        {
            var efTask = args.effectView.Show(args.task.target, "CFXペイン");
            await args.logView.Show("相手に苦痛を与える！");
            var damage = await args.task.target.Damage(args.task, args, 0, 0, 0, 0, ElementType.Nomal);
            await args.damageView.Show(damage);
            await efTask;
        }

    }

    /// <summary>
    /// スキル「Passion」
    /// link:BattleSkill.MagicList
    /// </summary>
    class Passion : MagicScript
    {


        /// <summary>
        /// Same flow as Pain, with its own effect name and log line.
        /// </summary>
        public override async UniTask exec(ActionArgs args)
        {
            var efTask = args.effectView.Show(args.task.target, "CFXパッション");
            await args.logView.Show("苦難を受け入れ一撃を放つ！");
            var damage = await args.task.target.Damage(args.task, args, 0, 0, 0, 0, ElementType.Nomal);
            await args.damageView.Show(damage);
            await efTask;
        }

    }

    /// <summary>
    /// スキル「Pheles」
    /// link:BattleSkill.MagicList
    /// </summary>
    class Pheles : MagicScript
    {


        /// <summary>
        /// Same flow as Pain, with its own effect and log line.
        /// </summary>
        public override async UniTask exec(ActionArgs args)
        {
            var efTask = args.effectView.Show(args.task.target, "CFXフェレス");
            await args.logView.Show("光をも寄せ付けぬ一撃！");
            var damage = await args.task.target.Damage(args.task, args, 0, 0, 0, 0, ElementType.Nomal);
            await args.damageView.Show(damage);
            await efTask;
        }

    }

    /// <summary>
    /// スキル「Pinaka」
    /// link:BattleSkill.MagicList
    /// </summary>
    class Pinaka : MagicScript
    {
        /// <summary>
        /// Iterates over a copy because the loop writes into the list. If this task is found at
        /// index count &gt; 0, it trades places with the task before it and the two exchange times.
        /// E.g. [A t=10, P t=20] becomes [P t=10, A t=20]. A task already first is left where it
        /// is.
        /// </summary>
        public override async UniTask beforeExec(ActionArgs args)
        {
            var count = 0;
            foreach (var task in args.timeline.tasks.ToArray())
            {
                if (args.task == task && count > 0)
                {
                    var time = args.timeline.tasks[count - 1].time;
                    args.timeline.tasks[count] = args.timeline.tasks[count - 1];
                    args.timeline.tasks[count].time = args.task.time;

                    args.timeline.tasks[count - 1] = args.task;
                    args.timeline.tasks[count - 1].time = time;

                    // Tells the view which two tasks traded places.
                    await args.timelineView.ReplaceAsync(args.task, args.timeline.tasks[count]);
                    break;
                }
                count++;
            }
            // The log line is shown even when no move happened.
            await args.logView.Show("先手必勝！ピナーカの効果によりタイムラインが書き換えられた！");
        }
        public override async UniTask exec(ActionArgs args)
        {
            var efTask = args.effectView.Show(args.task.target, "CFXピナーカ");
            await args.logView.Show("シヴァの一撃が巻き起こる！");
            var damage = await args.task.target.Damage(args.task, args, 0, 0, 0, 0, ElementType.Nomal);
            await args.damageView.Show(damage);
            await efTask;
        }

    }

    /// <summary>
    /// スキル「レイズ」
    /// link:BattleSkill.MagicList
    /// </summary>
    class Raise : MagicScript
    {
        /// <summary>
        /// Targets the user itself.
        /// </summary>
        public override TargetType targetType { get { return TargetType.Self; } }

        public override async UniTask exec(ActionArgs args)
        {
            var efTask = args.effectView.Show(args.task.user, "CFXRAISE");
            await args.logView.Show("運命に身を委ねレイズする！");
            // Zero-based index of this task in the timeline.
            var count = 0;

            foreach (var task in args.timeline.tasks)
            {
                if (args.task == task)
                {
                    break;
                }
                count++;
            }

            StateData stateData = null;
            // count + 1 is the one-based position. E.g. position 3 (count 2) is in sosu and gives
            // RaiseBuffState; positions 1 and 4 give RaiseDebuffState, as does any position above
            // 97.
            if (Array.IndexOf(sosu, count + 1) >= 0)
            {
                stateData = StateList.getData("RaiseBuffState");
            }
            else
            {
                stateData = StateList.getData("RaiseDebuffState");
            }
            var state = new State(args.task.user, stateData, null);
            args.task.user.AddState(state);
            await efTask;
        }

        /// <summary>
        /// The primes from 2 to 97, in ascending order.
        /// </summary>
        private int[] sosu = { 2, 3, 5, 7, 11, 13, 17, 19, 23, 29, 31, 37, 41, 43, 47, 53, 59, 61, 67, 71, 73, 79, 83, 89, 97 };
    }

    /// <summary>
    /// スキル「Sevens Sin」
    /// link:BattleSkill.MagicList
    /// </summary>
    class SevensSin : MagicScript
    {
        /// <summary>
        /// Same flow as Pain, with its own effect and log line.
        /// </summary>
        public override async UniTask exec(ActionArgs args)
        {
            var efTask = args.effectView.Show(args.task.target, "CFXセブンスシン");
            await args.logView.Show("魔力を元に大罪を引き起こす！");
            var damage = await args.task.target.Damage(args.task, args, 0, 0, 0, 0, ElementType.Nomal);
            await args.damageView.Show(damage);
            await efTask;
        }

    }

    /// <summary>
    /// スキル「Stella」
    /// link:BattleSkill.MagicList
    /// link:StateScript.StellaState
    /// </summary>
    class Stella : MagicScript
    {
        /// <summary>
        /// Deals no damage itself. It adds StellaState to the target with the user as source and
        /// this task attached; the Jackpot and Raise states get null in that place.
        /// </summary>
        public override async UniTask exec(ActionArgs args)
        {
            var efTask = args.effectView.Show(args.task.target, "CFXステラ");
            await args.logView.Show("星の光が降り注ぐ！");
            var stateData = StateList.getData("StellaState");
            var state = new State(args.task.user, stateData, args.task);
            args.task.target.AddState(state);
            await efTask;
        }

    }

    /// <summary>
    /// スキル「Yasakani」
    /// link:BattleSkill.MagicList
    /// </summary>
    class Yasakani : MagicScript
    {
        /// <summary>
        /// Same swap as Pinaka: moves this task one slot earlier and exchanges times with the task
        /// it passes.
        /// </summary>
        public override async UniTask beforeExec(ActionArgs args)
        {
            var count = 0;
            foreach (var task in args.timeline.tasks.ToArray())
            {
                if (args.task == task && count > 0)
                {
                    var time = args.timeline.tasks[count - 1].time;
                    args.timeline.tasks[count] = args.timeline.tasks[count - 1];
                    args.timeline.tasks[count].time = args.task.time;

                    args.timeline.tasks[count - 1] = args.task;
                    args.timeline.tasks[count - 1].time = time;

                    await args.timelineView.ReplaceAsync(args.task, args.timeline.tasks[count]);
                    break;
                }
                count++;
            }
            await args.logView.Show("先手必勝！ヤサカニの効果によりタイムラインが書き換えられた！");
        }
        /// <summary>
        /// The damage is shown before YasakaniState is added to the user.
        /// </summary>
        public override async UniTask exec(ActionArgs args)
        {
            var efTask = args.effectView.Show(args.task.target, "CFXヤサカニ");
            await args.logView.Show("神器の力を再現する！");
            var damage = await args.task.target.Damage(args.task, args, 0, 0, 0, 0, ElementType.Nomal);
            await args.damageView.Show(damage);
            var stateData = StateList.getData("YasakaniState");
            var state = new State(args.task.user, stateData, null);
            args.task.user.AddState(state);
            await efTask;
        }

    }
}
