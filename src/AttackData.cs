/*
 * Attack version of the action record: its script must derive from AttackScript, and each
 * getInstance builds a new Attack from this shared record.
 */
using System;
using UnityEngine;
using BattleSystem;

[System.Serializable]
public class AttackData : ActionData
{

    public override ActionScript script
    {
        get
        {
            return getScript<AttackScript>(this.className);
        }
    }

    public override BattleSystem.Action getInstance()
    {
        return new Attack(this);
    }
}
