/*
 * Item action record with a use limit, an image and a period. Its future and past links point to
 * other items by name through ItemList, and getInstance builds a new Item.
 */
using UnityEngine;
using BattleSystem;

[System.Serializable]
public class ItemData : ActionData
{

    [SerializeField] public int limit;
    public Texture2D image;
    public Period period;
    public bool hasFuture;
    public string futureName;
    public bool hasPast;
    public string pastName;
    public override ActionScript script
    {
        get
        {
            return getScript<ItemScript>(this.className);
        }
    }

    public override Action getInstance()
    {
        return new Item(this);
    }

    /// <summary>
    /// Returns null when no link is set; a set flag with an unknown name throws from
    /// ItemList.getData.
    /// </summary>
    public ItemData GetFuture()
    {
        if (hasFuture)
        {
            return ItemList.getData(futureName);
        }
        return null;
    }

    public ItemData GetPast()
    {
        if (hasPast)
        {
            return ItemList.getData(pastName);
        }
        return null;
    }
}
