/*
 * Asset that holds pairs of material item names with a composed item name; OnEnable copies the
 * list into a static field, and GetList returns this asset's own list.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[CreateAssetMenu]
public class ComposionList : ScriptableObject {
    [SerializeField] public List<ComposionData> List = new List<ComposionData>();

    private static List<ComposionData> _List = new List<ComposionData>();
    private void OnEnable() {
        _List = List;
    }

    public List<ComposionData> GetList() {
        return List;
    }

}

[Serializable]
public class ComposionData {
    [SerializeField] string materialItem1;
    [SerializeField] string materialItem2;
    [SerializeField] string composedItem;
}
