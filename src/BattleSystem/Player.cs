/*
 * Builds a player actor from PlayerData in the same way as an enemy, but with size fixed at 5,
 * zero experience, skills keeping their own names, and a trait state added at the end.
 */
using System;

namespace BattleSystem
{
    public class Player : Actor
    {

        public UnityEngine.Texture2D backimg;
        public int exp;

        /// <summary>
        /// The trait state made from param.tokusei; it is kept here and is also present in the
        /// actor's states.
        /// </summary>
        public State tokusei;
        public Player(PlayerData param)
        {
            skills = new ActionSlot();
            items = new ActionSlot();
            status = new ActorStatus();
            battleStatus = new BattleStatus();


            name = param.name;
            foreach (var skill in param.skills)
            {
                Action skillToInsert = skill.data.getInstance();

                skills.addAction(skillToInsert);

            }
            this.status.Atk = param.atk;
            this.status.Dfn = param.dfn;
            this.status.Mdfn = param.mdfn;
            this.status.Matk = param.matk;
            this.status.Sp = param.sp;
            this.status.Hp = param.hp;
            // This value is the same for every player, whereas enemies take Size from their data.
            this.status.Size = 5;

            this.icon = param.image;


            this.exp = 0;

            this.img = param.image;
            this.backimg = param.backImage;

            battleStatus.reset(status);


            // The state is added after battleStatus.reset with a null task, and the assignment
            // inside the call keeps a reference to it in tokusei.
            this.AddState(tokusei = new State(this, param.tokusei, null));

        }


    }
}
