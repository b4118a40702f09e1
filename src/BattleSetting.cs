/*
 * Builds a random test battle whose teams and field effect are kept in memory on this asset and
 * shared with SelectMenu. It makes a one-member player team if none exists, gives the first member
 * six random skills and six random items, fills five enemy size slots, and picks a random field
 * effect.
 */
using UnityEngine;
using BattleSystem;

public class BattleSetting : ScriptableObject
{
    [System.NonSerialized]public Team players;
    [System.NonSerialized]public Team enemies;
    [System.NonSerialized]public FieldEffectData FEdata;

    public void test(){
        //デバッグ用
        if (players == null)
        {
            Debug.Log("TestPlayer");
            players = new Team();
            Player p = new Player(PlayerList._List[0]);
            p.exp = 100;
            players.addMember(p);
        }
        // Adds to allMember[0] whether the team was made here or already filled by the selection
        // screen.
        for (int j = 0; j < 6; j++)
        {
            players.allMember[0].skills.addAction(getRandomAction());
        }
        for (int j = 0; j < 6; j++)
        {
            players.allMember[0].items.addAction(ItemList.getRandomData().getInstance());
        }

        enemies = new Team();
        // i counts used slots, and an enemy whose Size would pass 5 is dropped and redrawn, so the
        // loop ends only at exactly 5: for example sizes 2 and 2, then a rejected 3, then 1.
        for (int i = 0; i != 5; )
        {
            Enemy enemy = createTestEnemy();
            if (i + enemy.status.Size <= 5)
            {
                enemies.addMember(enemy);
                i += enemy.status.Size;
            }
        }
        FEdata = getRandomFE();
    }

    // One generator for every draw: generators made in the same clock tick share a seed.
    static System.Random random = new System.Random();

    Action getRandomAction()
    {
        ActionData action;
        if (random.Next(100) < 50)
        {
            action = AttackList.getRandomData();
        }
        else
        {
            action = MagicList.getRandomData();
        }

        // Only records with randomSelect set are handed out; any other record leads to a new 50/50
        // draw.
        if (!action.randomSelect)
        {
            return getRandomAction();
        }
        return action.getInstance();
    }

    Enemy createTestEnemy()
    {
        return MonsterList.GetRandomEnemy();
    }

    FieldEffectData getRandomFE()
    {
        return FieldEffectList.getRandomData();
    }
}
