/*
 * Rarity grades Nomal, Rare and Boss, with inspector labels.
 */
using UnityEngine;

public enum Rarity
{
	[InspectorName("通常")]
	Nomal,
	[InspectorName("レア")]
	Rare,
	[InspectorName("ボス")]
	Boss,
}
