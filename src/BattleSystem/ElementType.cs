/*
 * Element kinds a task carries; enchant sub-magics set Burn, Flow or Crystal.
 */
using UnityEngine;

namespace BattleSystem
{
	public enum ElementType
	{
        [InspectorName("無属性")]Nomal,
        [InspectorName("燃焼")] Burn,
        [InspectorName("流動")] Flow,
        [InspectorName("結晶")] Crystal,
        [InspectorName("平等")] Byoudou,
    }
}
