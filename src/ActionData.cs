/*
 * Base record for a battle action read from a list asset; each subclass turns it into a runtime
 * action and finds the script class named in className by reflection.
 */
using UnityEngine;
using System;
using BattleSystem;

[System.Serializable]
public abstract class ActionData
{

    [SerializeField] public string name;
    [SerializeField] public bool randomSelect;
    [SerializeField] public int cost;
    [SerializeField] public int maxAdditionalCost;
    [SerializeField] public int costPenalty;
    [SerializeField] public int factor;
    [SerializeField] public string help;
    [SerializeField] public int price;
    [SerializeField] public string className;

    public abstract ActionScript script
    {
        get;
    }

    public abstract BattleSystem.Action getInstance();

    /// <summary>
    /// Adds the BattleSkill namespace when the name lacks it, so "Fire" becomes "BattleSkill.Fire";
    /// an unknown name makes Type.GetType return null and the check below throw.
    /// </summary>
    protected T getScript<T>(string _className) where T : ActionScript{
        //手抜きです
        if(!_className.Contains("BattleSkill.")){
            _className = "BattleSkill." + _className;
        }

        //引数のスクリプトがキャスト価能かどうか
        if(Type.GetType(_className).IsSubclassOf(typeof(T))){
            // Each call creates a new ScriptableObject, so every read of script gives a separate
            // instance.
            return (T)ScriptableObject.CreateInstance(Type.GetType(_className));
        }
        else{
            throw new Exception("スクリプトの種類が違います(" + name + ")");
        }
    }
}
