/*
 * Battle stat kinds with inspector labels: the four attack and defense stats, HP and SP.
 */
using UnityEngine;

public enum StatusType
{
	[InspectorName("物攻")]Atk,
	[InspectorName("魔攻")]Matk,
	[InspectorName("物防")]Dfn,
	[InspectorName("魔防")]Mdfn,
	// ダメージは関数使う上で必要
	[InspectorName("体力")]HP,
	[InspectorName("素早さ")]SP,
}
