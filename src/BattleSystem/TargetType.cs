/*
 * Who an action aims at: all enemies, one enemy, all friends, self or an ally.
 */
namespace BattleSystem
{
	public enum TargetType
	{
		AllEnemies,
		Enemy,
		AllFriends,
		Self,
		Ally
	}
}
