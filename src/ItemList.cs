/*
 * Keeps the item records of a list asset in a static list and offers them whole, filtered by
 * period, at random or by name.
 */
using System;
using UnityEngine;
using System.Linq;
using System.Collections.Generic;

[CreateAssetMenu]
public class ItemList : ScriptableObject
{
    [SerializeField] public List<ItemData> List = new List<ItemData>();
    private static List<ItemData> _List = new List<ItemData>();
    public static List<ItemData> GetItem()
    {
        return _List;
    }
    /// <summary>
    /// Builds a new list on each call, in asset order; it is empty when no item has that period.
    /// </summary>
    public static List<ItemData> GetItem(Period period)
    {
        var result = new List<ItemData>();
        foreach (var i in _List)
        {
            if (i.period == period)
            {
                result.Add(i);
            }
        }
        return result;
    }
    private void OnEnable()
    {
        _List = List;
    }

    // One generator for every draw: generators made in the same clock tick share a seed.
    static System.Random random = new System.Random();

    /// <summary>
    /// The test battle draws its six random items here; an empty list throws at the index.
    /// </summary>
    public static ItemData getRandomData()
    {
        int index = random.Next(_List.Count);
        return _List[index];
    }

    public static string[] getAllNames()
    {
        return _List.Select(i => i.name).ToArray();
    }

    /// <summary>
    /// Linear search that returns the first exact name match and throws when there is none.
    /// </summary>
    public static ItemData getData(string name)
    {
        foreach (var i in _List)
        {
            if (i.name == name)
            {
                return i;
            }
        }
        throw new Exception("SubMagicDataが見つかりません(" + name + ")");
    }

}
