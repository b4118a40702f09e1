/*
 * Magic action record tagged with a magic type. getInstance first draws a random sub-magic and
 * stores it on this shared record, then builds a Magic, so each call replaces subMagic.
 */
using UnityEngine;
using System;
using BattleSystem;

[System.Serializable]
public class MagicData : ActionData
{

    [SerializeField] public MagicType magicType;
    public SubMagic subMagic
    {
        get;
        set;
    }

    public override ActionScript script
    {
        get
        {
            return getScript<MagicScript>(this.className);
        }
    }

    public override BattleSystem.Action getInstance()
    {
        SubMagicData submagicData = SubMagicList.getRandom();
        subMagic = (SubMagic)submagicData.getInstance();
        return new Magic(this);
    }
}
