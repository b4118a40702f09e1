/*
 * Picks one of the user's items at random, logs its name, and runs that item's exec with this same
 * ActionArgs, so the item acts through the current task.
 */
using BattleSystem;
using System;
using UnityEngine;

namespace BattleSkill
{
    // ランダムなアイテムを使う
    class RandomItem : AttackScript
    {
        
        override async public Cysharp.Threading.Tasks.UniTask exec(ActionArgs args)
        {
            
            var v = args.effectView.Show(args.task.target, "CFX何が出るかな？");
            await args.logView.Show("てってれー");
            System.Random random = new System.Random();
            // Next returns a value from 0 to count-1, so the list must hold at least one item.
            int index = random.Next(args.task.user.items.getList().Count);

            await args.logView.Show(args.task.user.items.getList()[index].name + "!");
            
            await args.task.user.items.getList()[index].exec(args);
            await v;
        }

       
    }
}
