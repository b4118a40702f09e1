/*
 * Battle participants and their numbers: an Actor keeps base stats in ActorStatus, derived battle
 * values in BattleStatus, two ActionSlots and a list of States. Damage picks attack and defense
 * stats by action type, runs the Calc formulas, rolls for a critical hit and scales by element. It
 * then lets the attacker's and defender's states adjust the number before lowering HP. Heal and
 * Damage both return a Damage record of the HP actually changed. BattleStatus.reset must run
 * before HP or SP are assigned, because their setters clamp to maxima that start at 0.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Cysharp.Threading.Tasks;

namespace BattleSystem {
    public class Actor {
        public ActorStatus status;
        public BattleStatus battleStatus;
        public string name;
        public int lv;
        public ActionSlot skills;
        public ActionSlot items;
        public Texture2D img;
        public ElementType element;

        public Texture2D icon;

        public int vision = 1;

        protected Actor() {
            skills = new ActionSlot();
            items = new ActionSlot();
            status = new ActorStatus();
            battleStatus = new BattleStatus();
        }

        public bool IsActive() {
            return battleStatus.Hp > 0;
        }

        /// <summary>
        /// Sets the state's target before storing the state, so the state refers to the actor whose
        /// list holds it.
        /// </summary>
        public void AddState(State state) {
            state.target = this;
            battleStatus.states.Add(state);
        }

        public void RemState(State state) {
            battleStatus.states.Remove(state);
        }

        //お返し用関数
        public async UniTask<Damage> Heal(int heal) {
            // The Hp setter clamps at MaxHp, so the returned value is the HP actually gained. At
            // 90 of 100 HP, healing 20 reports 10.
            int beforeHP = battleStatus.Hp;
            battleStatus.Hp += heal;
            await UniTask.CompletedTask;
            return new Damage(this, battleStatus.Hp - beforeHP);
        }

        // One generator for every roll: generators made in the same clock tick share a seed, and
        // Team.Damage rolls for each member in one go.
        static System.Random rd = new System.Random();

        /// <summary>
        /// A zero argument, or the Nomal element, means the value is taken from the task. Attacks
        /// read the user's Atk and the target's Dfn, magic reads Matk and Mdfn, and other action
        /// types keep what was passed. An explicit 0 therefore cannot be forced.
        /// </summary>
        public async UniTask<Damage> Damage(Task task, SkillScriptArgs args, int Atk = 0, int Dfn = 0, int Size = 0, int Factor = 0,
            ElementType Element = ElementType.Nomal) {
            if (task.action.type == ActionType.Attack) {
                if (Atk == 0) Atk = task.user.battleStatus.Atk;
                if (Dfn == 0) Dfn = battleStatus.Dfn;
            }

            if (task.action.type == ActionType.Magic) {
                if (Atk == 0) Atk = task.user.battleStatus.Matk;
                if (Dfn == 0) Dfn = battleStatus.Mdfn;
            }

            if (Size == 0) Size = task.user.status.Size;
            if (Factor == 0) Factor = task.action.factor;
            if (Element == ElementType.Nomal) Element = task.element;

            int power = Calc.calcDamage(Atk, Dfn, Size, Factor);
            double elem = Calc.calcElement(Element, this.element);
            int par_sat = 100;
             // Sat is the critical chance in percent. roll runs from 0 to 99, so the default Sat
             // of 5 hits on 5 of the 100 values. A critical adds par_sat percent, which doubles
             // power: 40 becomes 80.
             int roll = rd.Next(100);
            if (roll < task.user.battleStatus.Sat)
            {
                Debug.Log(">>>会心の一撃！<<<");
                power += power * par_sat / 100;
            }

            // The element factor is applied after the critical, and the result is truncated: 80 at
            // 1.5 gives 120.
            int damage = (int) (power * elem);

            // The attacker's states run first, then the defender's, and each one receives the
            // value the previous one returned. ToArray iterates over a snapshot, so a hook may add
            // or remove states.
            foreach (State state in task.user.battleStatus.states.ToArray()) {
                damage = await state.OnDealDamage(state, task, args, damage);
            }

            foreach (State state in this.battleStatus.states.ToArray()) {
                damage = await state.OnReciveDamage(state, task, args, damage);
            }

            int beforeHP = battleStatus.Hp;
            // Clamped at 0, so the reported damage never exceeds the HP that was left. A negative
            // damage heals, again clamped at MaxHp, and then the Damage constructor throws.
            battleStatus.Hp -= damage;

            return new Damage(this, beforeHP - battleStatus.Hp);
        }
        
    }

    #region 構造体

    #region Damage

    public class Damage {
        //ダメージをうけた人
        public Actor target;

        //受けたダメージ
        public int value;

        public Damage(Actor target, int value) {
            this.target = target;
            this.value = value;
            // Heal also reports through this constructor, so a negative heal, which lowers HP,
            // throws here too.
            if (value < 0) throw new Exception("Damageが負の値です。");
        }
    }

    #endregion

    #region ActorStatus

    public class ActorStatus {
        protected int hp;
        protected int sp;
        protected int atk;
        protected int dfn;
        protected int matk;
        protected int mdfn;
        protected int size;
        virtual public int Size {
            get => size;
            set => size = value;
        }

        virtual public int Hp {
            get => hp;
            set => hp = value;
        }

        virtual public int Sp {
            get => sp;
            set => sp = value;
        }

        virtual public int Atk {
            get => atk;
            set => atk = value;
        }

        virtual public int Dfn {
            get => dfn;
            set => dfn = value;
        }

        virtual public int Matk {
            get => matk;
            set => matk = value;
        }

        virtual public int Mdfn {
            get => mdfn;
            set => mdfn = value;
        }
    }

    #endregion

    #region BattleStatus

    public class BattleStatus : ActorStatus {
        private int maxHp;
        private int maxSp;

        private float reciveDamageRateValue;
        private float dealDamageRateValue;

        //与ダメージ・被ダメージの係数
        //0.5f,・2倍ダメージとかになると少しわかりづらくなるかもだが。
        public float reciveDamageRate { get => reciveDamageRateValue;
            // Keeps the rate at 0 or above: a negative assignment becomes 0.
            set => reciveDamageRateValue = Mathf.Max(value, 0);
        }
        public float dealDamageRate { get => dealDamageRateValue;
            set => dealDamageRateValue = Mathf.Max(value, 0); }

    //無効アクションのコストペナルティ
        public int costPenalty { get; set; }
  
        /// <summary>
        /// Critical-hit chance in percent, read by Actor.Damage.
        /// </summary>
        private int sat = 5;

        public int Sat { get => sat;
        set { sat = value; }
        }

        public List<State> states = new List<State>();

        /// <summary>
        /// Writes the fields directly, bypassing the clamping setters, and then fixes the maxima
        /// from them. Example: Hp 10 and Size 5 give (30 + 10) * 5 / 5 = 40 HP, and Sp 100 gives
        /// 100 / 20 + 10 = 15 SP.
        /// </summary>
        public void reset(ActorStatus status) {
            hp = (int)((status.Hp*3f+10f)*status.Size/5f);
            size = status.Size;
            sp = status.Sp / 20 + 10;
            atk = status.Atk + 5;
            dfn = status.Dfn + 5;
            matk = status.Matk + 5;
            mdfn = status.Mdfn + 5;

            maxHp = hp;
            maxSp = sp;
        }

        public int MaxHp => maxHp;

        public int MaxSp => maxSp;

        override public int Hp {
            get => hp;
            // Clamps to the range 0 to MaxHp, so any assignment made before reset has run yields
            // 0.
            set => hp = Mathf.Clamp(value, 0, MaxHp);
        }

        override public int Sp {
            get => sp;
            set => sp = Mathf.Clamp(value, 0, MaxSp);
        }

        public void resetHp() {
            hp = MaxHp;
        }

        public void resetSp() {
            sp = MaxSp;
        }
    }

    #endregion

        
    #endregion
}
