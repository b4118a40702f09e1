/*
 * Puts a list asset's player records into the static _List when the asset is enabled; _List is
 * null before that.
 */
using System.Collections.Generic;
using UnityEngine;
using BattleSystem;

public class PlayerList : ScriptableObject {
    public List<PlayerData> List = new List<PlayerData>();
    public static List<PlayerData> _List;
    private void OnEnable() {
        _List = List;
    }
}
