using BattleSystem;
using UnityEngine;
/// <summary>
/// 属性のアイコンのインスタンス
/// 属性ごとにObject設定不可の為
/// 属性列挙とテクスチャのペアを用意してInspectt上で設定に
/// </summary>
[System.Serializable]
public class ElementIcon
{
    /// <summary>
    /// A pair of element and texture, because each element cannot be assigned its own object in the
    /// Inspector.
    /// </summary>
    public ElementType element;
    public Texture2D image;
}
