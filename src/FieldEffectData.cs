/*
 * Field effect record with a display color and image. Its script property resolves className in
 * the BattleSkill namespace and creates a fresh FieldEffectScript on every read.
 */
using UnityEngine;
using System;
using BattleSystem;

[Serializable]
public class FieldEffectData
{

    [SerializeField] public string help;
    [SerializeField] public string name;
    [SerializeField] public string className;
    [SerializeField] public Color color;
    [SerializeField] public Texture2D image;

    /// <summary>
    /// スクリプトインスタンスを生成するプロパティ
    /// </summary>
    /// <value>The script.</value>
    public FieldEffectScript script
    {
        get
        {
            return getScript<FieldEffectScript>(this.className);
        }
    }

    /// <summary>
    /// A className that already contains "BattleSkill." anywhere is used as it is. An unknown type
    /// makes Type.GetType return null, so the check below throws, and a type not derived from T
    /// throws with this record's name.
    /// </summary>
    protected T getScript<T>(string _className) where T : FieldEffectScript
    {
        //手抜きです
        if (!_className.Contains("BattleSkill."))
        {
            _className = "BattleSkill." + _className;
        }

        //引数のスクリプトがキャスト価能かどうか
        if (Type.GetType(_className).IsSubclassOf(typeof(T)))
        {
            return (T)ScriptableObject.CreateInstance(Type.GetType(_className));
        }
        else
        {
            throw new Exception("スクリプトの種類が違います(" + name + ")");
        }
    }
}
