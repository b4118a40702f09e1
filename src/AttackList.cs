/*
 * Copies the attack records of a list asset into a static list when the asset is enabled, then
 * serves random picks, all names and lookups by name.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System;

public class AttackList : ScriptableObject
{
    [SerializeField] private List<AttackData> List;

    private static List<AttackData> _List = new List<AttackData>();

    public static List<AttackData> GetAttack()
    {
        return _List;
    }

    private void OnEnable()
    {
        // The static list stays empty until an AttackList asset is enabled; an asset enabled later
        // replaces it.
        _List = List;
    }

    // One generator for every draw: generators made in the same clock tick share a seed.
    static System.Random random = new System.Random();

    public static AttackData getRandomData(){
        // On an empty list Next(0) returns 0 and the indexer throws.
        int index = random.Next(_List.Count);
        return _List[index];
    }

    public static string[] getAllNames(){
        return _List.Select(i => i.name).ToArray();
    }

    /// <summary>
    /// Returns the first record whose name matches exactly and throws when none does.
    /// </summary>
    public static AttackData getData(string name){
        foreach (var i in _List)
        {
            if(i.name == name){
                return i;
            }
        }
        throw new Exception("SubMagicDataが見つかりません(" + name + ")");
    }

}
