/*
 * Sub-magic action record whose script must derive from SubMagicScript and whose getInstance
 * builds a new SubMagic.
 */
using System;
using BattleSystem;

[Serializable]
public class SubMagicData : ActionData
{

    public override ActionScript script
    {
        get
        {
            return getScript<SubMagicScript>(this.className);
        }
    }

    public override BattleSystem.Action getInstance()
    {
        return new SubMagic(this);
    }
}
