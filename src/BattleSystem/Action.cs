/*
 * Battle actions built from ActionData: each subclass sets its ActionType in its constructor and
 * forwards beforeExec, exec and OnSousai to the ActionScript taken from the data. The price of an
 * action is cost, which is the fixed base cost plus a random extra that setAdditionalCost redraws.
 * Magic runs its SubMagic before its own script, and Item runs its script only while the user
 * still has HP.
 */
using UnityEngine;
using Cysharp.Threading.Tasks;

namespace BattleSystem {
    public abstract class Action {
        /// <summary>
        /// Copies the tuning values from the data. type is left for the subclass constructors to
        /// set, and effect is set to null here and nowhere else.
        /// </summary>
        protected Action(ActionData data) {
            name = data.name;
            help = data.help;
            if (!data.script) Debug.Log(data.name);
            targetType = data.script.targetType;
            script = data.script;
            maxAdditionalCost = data.maxAdditionalCost;
            costPenalty = data.costPenalty;
            baseCost = data.cost;
            factor = data.factor;
            effect = null;
        }

        public string name { get; set; }
        public string help { get; }
        /// <summary>
        /// Set by the Attack, Magic and Item constructors, and ActionSlot.getList filters on it.
        /// </summary>
        public ActionType type { get; protected set; }
        public TargetType targetType { get; protected set; }
        private int baseCost;
        public int costPenalty { get; }
        public int maxAdditionalCost { get; }
        public int additionalCost { get; private set; }

        //Chu追加
        public bool Chu => script.Chu;

        public int factor { get; private set; }

        /// <summary>
        /// Example: a base cost of 4 with an additional cost of 2 gives 6. additionalCost stays 0
        /// until setAdditionalCost is first called.
        /// </summary>
        public int cost => additionalCost + baseCost;

        public GameObject effect { get; }

        protected ActionScript script { get; }

        // One generator for every draw: generators made in the same clock tick share a seed.
        static System.Random rd = new System.Random();

        /// <summary>
        /// The upper bound of Next is exclusive, so a maximum of 3 yields 0, 1 or 2, and a maximum
        /// of 0 always yields 0. ActionSlot.ResetAdditionalCost calls this for a whole slot.
        /// </summary>
        public void setAdditionalCost() {
            additionalCost = rd.Next(0, maxAdditionalCost);
        }

        public abstract UniTask exec(ActionArgs args);
        public abstract UniTask beforeExec(ActionArgs args);

        public abstract UniTask OnSousai(ActionArgs args);
    }

    //スキル（攻撃・魔法）
    public abstract class Skill : Action {

        protected Skill(ActionData data) : base(data) { }

        public ElementType element { get; protected set; }
    }

    public class Attack : Skill {
        public Attack(ActionData data) : base(data) {
            type = ActionType.Attack;
        }

        public override async UniTask exec(ActionArgs args) {
            await script.exec(args);
        }

        public override async UniTask beforeExec(ActionArgs args)
        {
            await script.beforeExec(args);
        }

        public override async UniTask OnSousai(ActionArgs args)
        {
            await script.OnSousai(args);
        }
    }

    public class Magic : Skill {
        SubMagic subMagic;
        public MagicType magicType;
        public Magic(MagicData data) : base(data) {
            subMagic = data.subMagic;
            type = ActionType.Magic;
            magicType = data.magicType;
        }

        /// <summary>
        /// The sub-magic's script runs to completion before this magic's own script starts, and
        /// both get the same args.
        /// </summary>
        public override async UniTask exec(ActionArgs args) {
            await subMagic.exec(args);
            await script.exec(args);
        }

        public override async UniTask beforeExec(ActionArgs args) {
            await script.beforeExec(args);
        }

        public override async UniTask OnSousai(ActionArgs args) {
            await script.OnSousai(args);
        }
    }

    public class SubMagic : Skill {
        public SubMagic(ActionData data) : base(data) {
        }

        public override async UniTask exec(ActionArgs args) {
            await script.exec(args);
        }

        public override async UniTask beforeExec(ActionArgs args)
        {
            await script.beforeExec(args);
        }
        public override async UniTask OnSousai(ActionArgs args)
        {
            await script.OnSousai(args);
        }
    }

    class Item : Action {
        public int limit;
        /// <summary>
        /// data must be an ItemData, because limit is read from the cast result.
        /// </summary>
        public Item(ActionData data) : base(data) {
            ItemData itemData = data as ItemData;
            limit = itemData.limit;
            type = ActionType.Item;
        }

        /// <summary>
        /// If the user's HP has reached 0 by the time the item resolves, exec completes without
        /// running the script.
        /// </summary>
        public override async UniTask exec(ActionArgs args) {
                if (args.task.user.battleStatus.Hp > 0)
                {
                    await script.exec(args);
                }
        }

        public override async UniTask beforeExec(ActionArgs args)
        {
            await script.beforeExec(args);
        }

        public override async UniTask OnSousai(ActionArgs args)
        {
            await script.OnSousai(args);
        }
    }
}
