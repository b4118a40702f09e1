/*
 * Holds an actor's actions up to a capacity, which is 6 unless SetLimit changes it. It hands out
 * filtered copies by ActionType or the live list, and rerolls the additional cost of every held
 * action.
 */
using System;
using System.Collections.Generic;

namespace BattleSystem {
    public class ActionSlot {
        
        int maxSlot;

        protected List<Action> actionSlot = new List<Action>();

        public ActionSlot() {
            maxSlot = 6;
        }

        /// <summary>
        /// Affects only later addAction calls. Entries already above a lowered limit stay.
        /// </summary>
        public void SetLimit(int number) {
            maxSlot = number;
        }

        public bool addAction(Action action) {
            if (actionSlot.Count < maxSlot) {
                actionSlot.Add(action);
                return true;
            } else
                return false;
        }

        /// <summary>
        /// Removes the first entry that is equal by reference. Returning right after Remove keeps
        /// the loop from continuing over the changed list.
        /// </summary>
        public bool remAction(Action action) {
            foreach (Action it in actionSlot)
                if (it == action) {
                    actionSlot.Remove(action);
                    return true;
                }

            return false;
        }

        public List<Action> getList(ActionType type) {
            var tmpList = new List<Action>();
            foreach (Action it in actionSlot) {
                if (type == it.type)
                    tmpList.Add(it);
            }

            return tmpList;
        }

        /// <summary>
        /// Returns the backing list itself, so any change the caller makes alters the slot.
        /// </summary>
        public List<Action> getList() {
            return actionSlot;
        }

        /// <summary>
        /// The slot must hold at least one action, because the first entry seeds the minimum. Costs
        /// of 3, 5 and 2 give 2.
        /// </summary>
        public int GetMinSp() {
            int minCost = actionSlot[0].cost;
            foreach (Action it in actionSlot) {
                if (minCost >= it.cost)
                    minCost = it.cost;
            }
            return minCost;
        }

        public void ResetAdditionalCost() {
            foreach (Action action in actionSlot) {
                action.setAdditionalCost();
            }
        }

    }
}
