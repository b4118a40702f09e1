/*
 * Builds a battle actor from a MonsterData record. It copies the element, name, stats, images and
 * AI type, creates each skill under its custom name, and then resets battleStatus from the filled
 * status. COM.SelectAction reads comType to choose this enemy's action pattern.
 */
using System.Collections.Generic;
using UnityEngine;

namespace BattleSystem
{
    public class Enemy : Actor
    {


        /// <summary>
        /// Selects the COM pattern used in COM.SelectAction.
        /// </summary>
        public int comType;
        int baseExp;
        /// <summary>
        /// The constructor replaces this list with the data's own list, so both refer to the same
        /// List instance.
        /// </summary>
        public List<MonsterItem> dropItems = new List<MonsterItem>();
        bool hasFuture;
        int futureIndex;
        bool hasPast;
        int pastIndex;



        public Enemy(MonsterData param)
        {

            element = param.element;


            // The containers are created before any skill or stat is written into them.
            skills = new ActionSlot();
            items = new ActionSlot();
            status = new ActorStatus();
            battleStatus = new BattleStatus();



            name = param.name;
            foreach (var skill in param.skills)
            {

                // Each skill is a fresh instance taken from its data and renamed to the monster's
                // custom name.
                Action skillToInsert = skill.data.getInstance();
                skillToInsert.name = skill.customName;
                this.skills.addAction(skillToInsert);

            }

            dropItems = param.items;

            name = param.name;
            this.status.Atk = param.atk;
            this.status.Dfn = param.dfn;
            this.status.Mdfn = param.mdfn;
            this.status.Matk = param.matk;
            this.status.Sp = param.sp;
            this.status.Hp = param.hp;
            this.status.Size = param.size;
            this.icon = param.image;
            this.img = param.image;

            this.comType = param.comType;
            this.BaseExp = param.baseExp;
            this.hasFuture = param.hasFuture;
            this.futureIndex = param.futureIndex;
            this.hasPast = param.hasPast;
            this.pastIndex = param.pastIndex;

            // Runs last, so the battle values start from the stats copied above.
            battleStatus.reset(status);

        }


        public int BaseExp
        {
            get { return this.baseExp; }
            set { this.baseExp = value; }
        }

    }
}
