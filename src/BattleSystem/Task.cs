/*
 * Plain data for one queued action: who acts, on whom, with which action, and for which teams.
 */
namespace BattleSystem
{

    /// <summary>
    /// 戦闘の行動を表すクラス
    /// </summary>
    public class Task
    {
        public Action action;
        public Actor user;
        public Actor target;

        public Team targetTeam;
        public Team userTeam;

        /// <summary>
        /// The constructor does not set this, so it stays 0 until assigned; Timeline sorts on it.
        /// </summary>
        public int time;

        /// <summary>
        /// The constructor also leaves this at the enum's default value.
        /// </summary>
        public ElementType element;

        public Task(Action action, Actor user, Actor target, Team userTeam, Team targetTeam)
        {
            this.action = action;
            this.user = user;
            this.target = target;
            this.userTeam = userTeam;
            this.targetTeam = targetTeam;
        }
    }
}
