/*
 * Keeps the state records of a list asset in a static list for name listings and for lookups by
 * player records.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class StateList : ScriptableObject
{
    [SerializeField] private List<StateData> List;

    [SerializeField] private static List<StateData> _List = new List<StateData>();

    private void OnEnable()
    {
        _List = List;
    }

    public static string[] getAllNames()
    {
        return _List.Select(i => i.name).ToArray();
    }

    /// <summary>
    /// The first exact match wins; a missing name throws, and that error also reaches
    /// PlayerData.tokusei.
    /// </summary>
    public static StateData getData(string name)
    {
        foreach (var i in _List)
        {
            if (i.name == name)
            {
                return i;
            }
        }
        throw new Exception("StateDataが見つかりません(" + name + ")");
    }
}
