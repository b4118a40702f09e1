/*
 * Serves field effect records from a list asset through a static list, either at random or by
 * name.
 */
using BattleSystem;
using System;
using System.Collections.Generic;
using UnityEngine;

public class FieldEffectList : ScriptableObject
{
    [SerializeField] private List<FieldEffectData> List;

    private static List<FieldEffectData> _List = new List<FieldEffectData>();
    private void OnEnable()
    {
        // The FieldEffectList asset enabled last decides what the static methods see.
        _List = List;
    }
    // One generator for every draw: generators made in the same clock tick share a seed.
    static System.Random random = new System.Random();

    /// <summary>
    /// ランダムにFieldEffectDataを返す
    /// </summary>
    /// <returns>The random data.</returns>
    public static FieldEffectData getRandomData()
    {
        // Next(Count) gives 0 to Count-1; on an empty list it gives 0 and the indexer throws.
        int index = random.Next(_List.Count);
        return _List[index];
    }

    /// <summary>
    /// 名前からFieldEffectDataを返す
    /// </summary>
    /// <param name="name">Name.</param>
    public static FieldEffectData getData(string name)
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
