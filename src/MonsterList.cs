/*
 * Loads the monster records of a list asset into a static list, filters them by period or rarity,
 * and wraps a random pick in a new Enemy.
 */
using System.Collections.Generic;
using UnityEngine;
using BattleSystem;

public class MonsterList : ScriptableObject
{
    public List<MonsterData> List = new List<MonsterData>();
    /// <summary>
    /// Stays null until an asset is enabled, so every static method below fails before then.
    /// </summary>
    public static List<MonsterData> _List;
    public static List<MonsterData> GetEnemy(Period period)
    {
        var result = new List<MonsterData>();
        foreach (var i in _List)
        {
            if (i.period == period)
            {
                result.Add(i);
            }
        }
        return result;
    }
    public static List<MonsterData> GetEnemy(Rarity rarity)
    {
        var result = new List<MonsterData>();
        foreach (var i in _List)
        {
            if (i.rarity == rarity)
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

    public static Enemy GetRandomEnemy()
    {
        int ran = random.Next(_List.Count);
        return new Enemy(_List[ran]);
    }

    public static Enemy GetRandomEnemy(Period period)
    {
        // Filters first, then picks within the filtered list; when no monster has that period,
        // Next(0) gives 0 and the indexer throws.
        List<MonsterData> candidates = GetEnemy(period);
        int ran = random.Next(candidates.Count);
        return new Enemy(candidates[ran]);
    }

    public static Enemy GetRandomEnemy(Rarity rarity)
    {
        List<MonsterData> candidates = GetEnemy(rarity);
        int ran = random.Next(candidates.Count);
        return new Enemy(candidates[ran]);
    }
}
