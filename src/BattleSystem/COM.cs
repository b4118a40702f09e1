/*
 * Chooses an enemy's action on its turn. SelectAction waits one frame, then dispatches on the
 * enemy's comType to one pattern method; every pattern draws from the shared static generator and
 * returns a null target, leaving targeting to the caller. pattern11 picks evenly among the skills
 * the enemy can afford. pattern1 and pattern2 reroll once to lower the odds of magic or of plain
 * attacks. pattern3 and pattern4 favour the cheapest affordable skills. pattern9 and pattern10
 * switch between styles depending on which teammates are still active.
 */
using Cysharp.Threading.Tasks;
using System;
using System.Collections.Generic;
using static BattleSystem.COM;

namespace BattleSystem {

    public class COM {
        /// <summary>
        /// Bundles the inputs so that each pattern takes a single parameter.
        /// </summary>
        struct args
        {
            public Enemy enemy;
            public Team players;
            public Team enemies;
            public args(Enemy enemy, Team players, Team enemies)
            {
                this.enemy = enemy;
                this.players = players;
                this.enemies = enemies;
            }
        }

        public async UniTask<(Action action, Actor target)> SelectAction(Enemy enemy, Team players, Team enemies)
        {
            await UniTask.Yield();
            var args = new args(enemy, players, enemies);
            // comType 1, 2, 3, 4, 9 and 10 have their own patterns; any other value, including 0,
            // falls back to pattern11.
            switch (enemy.comType)
            {
                case 1:
                    return pattern1(args);
                case 2:
                    return pattern2(args);
                case 3:
                    return pattern3(args);
                case 4:
                    return pattern4(args);
                case 9:
                    return pattern9(args);
                case 10:
                    return pattern10(args);
                default:
                    return pattern11(args);

            }
        }

        #region COMパターン

        // One generator for every draw: generators made in the same clock tick share a seed.
        static System.Random rand = new System.Random();

        (Action, Actor) pattern1(args args)
        {
            // If the first draw is magic, there is a 70% chance of one reroll, whose result is
            // kept even if it is magic again. With half the affordable skills being magic, the
            // chance of magic drops from 0.5 to 0.5 × (0.3 + 0.7 × 0.5) = 0.325.
            var actions = pattern11(args);

            if (actions.Item1.type == ActionType.Magic && rand.Next(100) < 70) {
                actions = pattern11(args);
            }
                
            return actions;
        }

        (Action, Actor) pattern2(args args)
        {
            // Uses the same one-time reroll as pattern1, but aimed at plain attacks.
            var actions = pattern11(args);

            if (actions.Item1.type == ActionType.Attack && rand.Next(100) < 70)
            {
                actions = pattern11(args);
            }

            return actions;
        }


        (Action, Actor) pattern3(args args)
        {

            var list = args.enemy.skills.getList();
            var useActions = new List<Action>();
            // Keeps only the skills whose cost is at most the enemy's current Sp.
            for (var i = 0; i < list.Count; i++)
            {
                if (args.enemy.battleStatus.Sp >= list[i].cost)
                {
                    useActions.Add(list[i]);
                }

            }

            // Sorts by ascending cost, so index 0 is the cheapest affordable skill.
            useActions.Sort((Action a, Action b) => {
                return a.cost - b.cost;
            });

            // Walks the sorted list and stops at each step with a 70% chance; with three skills
            // the odds are 0.7, 0.21 and 0.09, and the last skill takes whatever is left. Indexing
            // useActions[0] needs at least one skill costing no more than the enemy's Sp.
            var index = 0;
            for (int i = 0; i < useActions.Count; i++)
            {
                index = i;
                if (rand.Next(100) < 70)
                {
                    break;
                }
            }
            return (useActions[index], null);
        }

        (Action, Actor) pattern4(args args)
        {

            // Follows the same steps as pattern3: affordable skills only, cheapest first, with a
            // 70% chance to stop at each one.
            var list = args.enemy.skills.getList();
            var useActions = new List<Action>();
            for (var i = 0; i < list.Count; i++)
            {
                if (args.enemy.battleStatus.Sp >= list[i].cost)
                {
                    useActions.Add(list[i]);
                }

            }

            useActions.Sort((Action a, Action b) => {
                return a.cost - b.cost;
            });

            var index = 0;
            for (int i = 0; i < useActions.Count; i++)
            {
                index = i;
                if (rand.Next(100) < 70)
                {
                    break;
                }
            }
            return (useActions[index], null);

        }

        (Action, Actor) pattern9(args args)
        {

            // Counts active members of the enemy side whose comType is 4 or 10; with none, this
            // enemy picks evenly, otherwise it uses pattern3's cheap-first picks.
            var count = 0;
            var members = args.enemies.GetActiveMember();
            foreach (Enemy enemy in members)
            {
                if (enemy.comType == 4 || enemy.comType == 10)
                {
                    count += 1;
                }

            }

            if(count == 0)
            {
                return pattern11(args);
            }


            return pattern3(args);
        }

        (Action, Actor) pattern10(args args)
        {

            // Mirrors pattern9: it looks for active comType 3 or 9 teammates and falls back to
            // pattern11 when there are none.
            var count = 0;
            var members = args.enemies.GetActiveMember();
            foreach (Enemy enemy in members)
            {
                if (enemy.comType == 3 || enemy.comType == 9)
                {
                    count += 1;
                }

            }

            if (count == 0)
            {
                return pattern11(args);
            }


            return pattern4(args);

        }

        (Action, Actor) pattern11(args args)
        {

            // Applies the same affordability filter as pattern3, but leaves the list unsorted.
            var list = args.enemy.skills.getList();
            var useActions = new List<Action>();
            for (var i = 0; i < list.Count; i++)
            {
                if (args.enemy.battleStatus.Sp >= list[i].cost)
                {
                    useActions.Add(list[i]);
                }

            }


            // Draws a uniform index in [0, Count); the indexing that follows needs at least one
            // affordable skill.
            var index = rand.Next(useActions.Count);


            return (useActions[index],null);

        }

        #endregion





    }
}
