/*
 * Magic types, shown in the Unity inspector under their katakana labels.
 */
using UnityEngine;

namespace BattleSystem
{
    public enum MagicType
	{
		[InspectorName("アルファ")]ALpha,
		[InspectorName("コスモス")]Cosmos,
		[InspectorName("カース")]Curse,
		[InspectorName("カイン")]Cain,
		[InspectorName("フォルトゥナ")]Fortuna,
		[InspectorName("テント")]Tent,
    }
}
