/*
 * Holds an ordered list of actors and provides membership checks, the list of members with nonzero
 * HP, and area damage. Team.Damage starts a hit on each active member before awaiting any of them,
 * then collects the results in member order. Nagi uses it to strike a whole side, and COM uses
 * GetActiveMember to inspect the enemy side.
 */
using System.Collections.Generic;
using UnityEngine;
using Cysharp.Threading.Tasks;
using TMPro;

namespace BattleSystem
{
    /// <summary>
    /// チームのクラス
    /// </summary>
    public class Team
    {

        protected List<Actor> member = new List<Actor>();


        public int Count
        {
            get { return this.member.Count; }

        }

        /// <summary>
        /// Returns the internal list itself, so changes made through it change the team.
        /// </summary>
        public List<Actor> allMember
        {
            get { return this.member; }
        }

        public void addMember(Actor actor)
        {
            this.member.Add(actor);
        }

        public bool isMember(Actor actor)
        {
            // True once the actor has been added; adding the same actor twice puts it in the list
            // twice.
            return this.member.IndexOf(actor) > -1;
        }

        /// <summary>
        /// チームの生存メンバーを取得する
        /// </summary>
        /// <returns></returns>
        public List<Actor> GetActiveMember()
        {

            List<Actor> output = new List<Actor>();
            foreach (Actor member in this.member)
            {
                // Only HP of exactly 0 is excluded; an actor whose HP has gone below 0 is still
                // listed.
                if (member.battleStatus.Hp != 0)
                {
                    output.Add(member);
                }

            }
            return output;
        }

        /// <summary>
        /// AOEダメージ
        /// </summary>
        /// <param name="task"></param>
        /// <param name="args"></param>
        /// <param name="Atk"></param>
        /// <param name="Dfn"></param>
        /// <param name="Size"></param>
        /// <param name="Factor"></param>
        /// <param name="Element"></param>
        /// <returns></returns>
        public async UniTask<List<Damage>> Damage(Task task, SkillScriptArgs args, int Atk = 0, int Dfn = 0 , int Size = 0, int Factor = 0, ElementType Element =ElementType.Nomal)
        {

            List<UniTask<Damage>> uniTasks = new List<UniTask<Damage>>();
            List<Damage> showDamages = new List<Damage>();
            // All hits are started before any of them is awaited, instead of being run strictly
            // one after another.
            foreach ( Actor actor in GetActiveMember())
            {
                UniTask<Damage> uniTask = actor.Damage( task, args, Atk, Dfn, Size, Factor, Element);
                uniTasks.Add(uniTask);
            }

            // Awaits in member order, so the returned list lines up with GetActiveMember at the
            // time of the call, and each UniTask is awaited once.
            foreach (var uniTask in uniTasks)
            {
                var showDamage = await uniTask;
                showDamages.Add(showDamage);

            }
            return showDamages;

        }

    }
}
