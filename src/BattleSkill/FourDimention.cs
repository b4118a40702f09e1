/*
 * Attack that works through a state. It plays the effect on the caster, then adds
 * FourDimentionState to the target, with the caster as source and linked to this task. No damage
 * is dealt here.
 */
using BattleSystem;
using System;
using System.Threading.Tasks;
using UnityEngine;

namespace BattleSkill
{
    // 次元を超えた攻撃(5以上の確率で防御を無視、そうでなければ1.5倍のダメージ)
    class FourDimention : MagicScript
    {
        public BattleSystem.Task task;
      

        override async public Cysharp.Threading.Tasks.UniTask exec(ActionArgs args)
        {

            await args.logView.Show("次元を跨ぎ攻撃する！");    
             var v = args.effectView.Show(args.task.user, "CFXフォーデイメンション");
            StateData stateData = StateList.getData( "FourDimentionState");
            State s = new State(args.task.user, stateData, args.task);
            
            args.task.target.AddState(s);

            await v;
            
        }

       
    }
}
