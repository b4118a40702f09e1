/*
 * Keeps the sub-magic records of a list asset in a static list; MagicData draws from it with
 * getRandom each time it builds a Magic.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class SubMagicList : ScriptableObject
{

    [SerializeField] private List<SubMagicData> List;

    [SerializeField] private static List<SubMagicData> _List = new List<SubMagicData>();
    public static List<SubMagicData> GetSubMagic()
    {
        return _List;
    }

    private void OnEnable()
    {
        _List = List;
    }

    /// <summary>
    /// 名前からSubMagicDataを返す
    /// </summary>
    /// <param name="name">Name.</param>
    public static SubMagicData getData(string name)
    {
        // Returns the first exact name match and throws when there is none.
        foreach (var i in _List)
        {
            if (i.name == name)
            {
                return i;
            }
        }
        throw new Exception("SubMagicDataが見つかりません(" + name + ")");
    }

    // One generator for every draw: generators made in the same clock tick share a seed.
    static System.Random random = new System.Random();

    /// <summary>
    /// On an empty list Next returns 0 and the indexer throws, so building any magic instance then
    /// fails too.
    /// </summary>
    public static SubMagicData getRandom()
    {
        int index = random.Next(_List.Count);
        return _List[index];
    }
}
