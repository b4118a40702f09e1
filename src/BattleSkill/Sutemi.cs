/*
 * Attack that damages the target and then adds SutemiState to the caster as recoil. The damage is
 * computed before the state exists, so the state plays no part in this hit. The damage view is
 * shown only after the state is added.
 */
using BattleSystem;
using System;
using UnityEngine;

namespace BattleSkill
{
    // 一定の攻撃。使用者にも一定の状態異常を付与して反動ダメージ
    class Sutemi : AttackScript
    {
        
        override async public Cysharp.Threading.Tasks.UniTask exec(ActionArgs args)
        {
            
            var v = args.effectView.Show(args.task.target, "CFXR捨て身");
            await args.logView.Show("捨て身の一撃が炸裂する！");
            var damage = await args.task.target.Damage(args.task, args, 0, 0, 0, 0, ElementType.Nomal );
            StateData stateData = StateList.getData( "SutemiState");
            State s = new State(args.task.user, stateData);
            
            args.task.user.AddState(s);
            await args.damageView.Show(damage);
            await v;
            
        }

       
    }
}
