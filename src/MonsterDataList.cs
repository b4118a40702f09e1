/*
 * Serialized records for monsters, their skills and their drops. A monster carries stats, size,
 * period, rarity, element, image, drop items and skills, and it links to other monsters by index
 * into MonsterList. Skills and drops look up their names in the action lists each time data is
 * read.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using BattleSystem;

[Serializable]
public class MonsterData{
	public string name;
    /// <summary>
    /// Number of enemy slots the monster takes up; the test battle fills exactly five.
    /// </summary>
    [SerializeField] public int size;
    [SerializeField] public int hp;
    [SerializeField] public int atk;
    [SerializeField] public int dfn;
    [SerializeField] public int matk;
    [SerializeField] public int mdfn;
    [SerializeField] public int sp;
    [SerializeField] public Period period;
    [SerializeField] public Rarity rarity;
    [SerializeField] public int comType;
    [SerializeField] public int baseExp;
    [SerializeField] public ElementType element;
    [SerializeField] public Texture2D image;
    [SerializeField] public List<MonsterItem> items;
    [SerializeField] public List<MonsterSkill> skills;
    public bool hasFuture;
    public int futureIndex;
    public bool hasPast;
    public int pastIndex;

    /// <summary>
    /// The index is a position in the loaded list, so reordering the asset changes the link; an
    /// index past the end throws.
    /// </summary>
    public MonsterData GetFuture()
    {
        if (hasFuture)
        {
            return MonsterList._List[futureIndex];
        }
        return null;
    }

    public MonsterData GetPast()
    {
        if (hasPast)
        {
            return MonsterList._List[pastIndex];
        }
        return null;
    }
}

[Serializable]
public class MonsterSkill {
    [SerializeField] public string customName;
    [SerializeField] public string name;

    /// <summary>
    /// Builds the whole attack name array on each read. A name found there returns the attack;
    /// otherwise magic is searched, and a name in neither list throws.
    /// </summary>
    public ActionData data
    {
        get
        {
            if (Array.IndexOf(AttackList.getAllNames(), name) >= 0)
            {
                return AttackList.getData(name);
            }
            return MagicList.getData(name);
        }
    }
}

[Serializable]
public class MonsterItem
{
    [SerializeField] public string name;
    [SerializeField] public int DropPer;

    public ActionData data
    {
        get
        {
            return ItemList.getData(name);
        }
    }
}
