/*
 * Field effect that adds DamageUpFEState to the user, with the user as source and linked to the
 * current task. It shows no log and no animation.
 */
using BattleSystem;
using UnityEngine;

namespace BattleSkill
{
    class DamageUpFE : FieldEffectScript
    {
        override async public Cysharp.Threading.Tasks.UniTask exec(ActionArgs args)
        {

            StateData stateData = StateList.getData( "DamageUpFEState");
            State s = new State(args.task.user, stateData, args.task);
            args.task.user.AddState(s);

            
        }

       
    }
}
