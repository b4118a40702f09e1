/*
 * Keeps the magic records of a list asset in a static list for random picks, name lookups and name
 * listings.
 */
using System.Collections.Generic;
using System;
using System.Linq;
using UnityEngine;

public class MagicList : ScriptableObject
{
    [SerializeField] private List<MagicData> List;

    private static List<MagicData> _List = new List<MagicData>();
    public static List<MagicData> GetMagic()
    {
        return _List;
    }
    private void OnEnable()
    {
        // Replaces the static list with this asset's own list; before any asset is enabled the
        // static list is empty.
        _List = List;
    }

    // One generator for every draw: generators made in the same clock tick share a seed.
    static System.Random random = new System.Random();

    /// <summary>
    /// ランダムにMagicDataを返す
    /// </summary>
    /// <returns>The random data.</returns>
    public static MagicData getRandomData(){
        // On an empty list the indexer throws.
        int index = random.Next(_List.Count);
        return _List[index];
    }

    /// <summary>
    /// 名前からMagicDataを返す
    /// </summary>
    /// <param name="name">Name.</param>
    public static MagicData getData(string name){
        // Returns the first exact name match; a missing name throws.
        foreach (var i in _List)
        {
            if(i.name == name){
                return i;
            }
        }
        throw new Exception("MagicDataが見つかりません(" + name + ")");
    }

    public static string[] getAllNames(){
        return _List.Select(i => i.name).ToArray();
    }

}
