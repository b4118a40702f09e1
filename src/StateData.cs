/*
 * State record whose script property resolves className under BattleSkill, logs the resolved name,
 * and creates a new StateScript on every read.
 */
using System;
using UnityEngine;
using BattleSystem;

[System.Serializable]
public class StateData
{
    [SerializeField] public string help;
    [SerializeField] public string name;
    [SerializeField] public string className;

    /// <summary>
    /// スクリプトインスタンスを生成するプロパティ
    /// </summary>
    /// <value>The script.</value>
    public StateScript script
    {
        get
        {
            return getScript<StateScript>(this.className);
        }
    }

    /// <summary>
    /// Same resolution as the other records: the prefix is added when missing, a null from
    /// Type.GetType throws, and a type not derived from T throws with this record's name.
    /// </summary>
    protected T getScript<T>(string _className) where T : StateScript{
        //手抜きです
        if(!_className.Contains("BattleSkill.")){
            _className = "BattleSkill." + _className;
        }
        Debug.Log(_className);

        //引数のスクリプトがキャスト価能かどうか
        if(Type.GetType(_className).IsSubclassOf(typeof(T))){
            return (T)ScriptableObject.CreateInstance(Type.GetType(_className));
        }
        else{
            throw new Exception("スクリプトの種類が違います(" + name + ")");
        }
    }
}
