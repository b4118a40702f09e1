/*
 * Attack that adds SenshuState to the target only once but deals damage every time it is used. A
 * second use while the state is present only logs that the state does not stack.
 */
using BattleSystem;
using System;
using UnityEngine;

namespace BattleSkill
{
    // 敵に継続ダメージ
    class Senshu : AttackScript
    {
      
        async override public Cysharp.Threading.Tasks.UniTask exec(ActionArgs args)
        {
            
            var v = args.effectView.Show(args.task.target, "CFX一日千秋");

            await args.logView.Show("一日千秋の思いが迸る！");

            Damage damage;

            // Presence is checked by state name, so any state named SenshuState blocks adding a
            // new one.
            if (!args.task.target.battleStatus.states.Exists( x => x.name == "SenshuState")){
                StateData stateData = StateList.getData( "SenshuState");
                State s = new State(args.task.user, stateData, args.task);
                args.task.target.AddState(s);
                

                
            }else{
                await args.logView.Show("一日千秋のダメージは重ね掛けできない。");
            }
            damage = await args.task.target.Damage(args.task, args, 0, 0, 0, 0, ElementType.Nomal );
            await args.damageView.Show(damage);
            await v;
           
        }

       
    }
}
