/*
 * Holds references to ScriptableObject assets on a scene component, which makes Unity load those
 * assets and run their OnEnable.
 */
using System.Collections.Generic;
using UnityEngine;
using BattleSystem;

public class LoadActionData : MonoBehaviour {

	[SerializeField] List<ScriptableObject> Assets;

}
