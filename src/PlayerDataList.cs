/*
 * Serialized records for playable characters, with base stats, front and back images, starting
 * items and skills, and a state named by tokuseiName. Skills and items look up their names in the
 * action lists on each read.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


[Serializable]
public class PlayerData
{
    [SerializeField] public string name;
    [SerializeField] public int hp;
    [SerializeField] public int atk;
    [SerializeField] public int dfn;
    [SerializeField] public int matk;
    [SerializeField] public int mdfn;
    [SerializeField] public int sp;
    [SerializeField] public Texture2D image;
    [SerializeField] public Texture2D backImage;
    [SerializeField] public List<PlayerItem> items;
    [SerializeField] public List<PlayerSkill> skills;
    [SerializeField] public string tokuseiName;

    /// <summary>
    /// Looks up the state by name on each read and throws if StateList has no state of that name.
    /// </summary>
    public StateData tokusei { get { return StateList.getData(tokuseiName); } }
}

[Serializable]
public class PlayerSkill
{
    [SerializeField] public string name;
    public ActionData data
    {
        get
        {
            // An attack name takes priority over a magic with the same name.
            if (Array.IndexOf(AttackList.getAllNames(), name) >= 0)
            {
                return AttackList.getData(name);
            }
            return MagicList.getData(name);
        }
    }
}

[Serializable]
public class PlayerItem
{
    [SerializeField] public string name;
    public ActionData data
    {
        get
        {
            return ItemList.getData(name);
        }
    }
}
