/*
 * Holds one name string, set in the Inspector.
 */
using UnityEngine;


[System.Serializable]
public class DGList: MonoBehaviour 
{
    [SerializeField]
    /// <summary>
    /// アニメーション識別名
    /// </summary> 
    public string name;
}
