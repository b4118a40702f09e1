/*
 * Kinds of action, physical, magic, item and sub-effect, with inspector labels.
 */
using UnityEngine;

namespace BattleSystem
{
    public enum ActionType
	{
        [InspectorName("物理")]Attack,
        [InspectorName("魔法")]Magic,
        [InspectorName("アイテム")]Item,
        [InspectorName("サブ効果")] Sub,
    }
}
