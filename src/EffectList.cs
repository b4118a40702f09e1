/*
 * Keeps the particle system prefabs of a list asset in a static list and looks them up by object
 * name.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

[CreateAssetMenu]
public class EffectList : ScriptableObject
{
    [SerializeField] List<ParticleSystem> List;

    private static List<ParticleSystem> _List = new List<ParticleSystem>();
    private void OnEnable()
    {
        _List = List;
    }

    public static string[] getAllNames()
    {
        return _List.Select(i => i.name).ToArray();
    }

    /// <summary>
    /// The first prefab with a matching name wins; a missing name throws.
    /// </summary>
    public static ParticleSystem getData(string name)
    {
        foreach (var i in _List)
        {
            if (i.name == name)
            {
                return i;
            }
        }
        throw new Exception("Effectが見つかりません(" + name + ")");
    }

}
