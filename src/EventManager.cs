/*
 * Builds the content of the room being played from its RoomEvent in Floor. Monster rooms get a
 * battle team and a field effect written to BattleSetting, and each event type gets the panels
 * that EventView draws. Start runs one setup method by event type, then raises isGeneratedEvent,
 * which SampleEvent waits on before it may mark the event cleared. For monsters, items and shops,
 * the room's period plus Floor's change of time moves the result toward the past or the future.
 */
using UnityEngine;
using RogueSystem;
using BattleSystem;


public class EventManager : MonoBehaviour
{
    /// <summary>
    /// These are weights out of 100 for the shop's item/skill/magic table. Index 0 is read when the
    /// period sum is -1, 0 or 1, and index 1 when it is -2 or 2.
    /// </summary>
    [SerializeField] int[] ShopRateWight = {60, 40};//0 : リファルス, 1 : ウィッカ
    public RoomEvent roomEvent;

    [SerializeField] BattleSetting battleSetting;
    [SerializeField] EventView eventView;

    bool _isGeneratedEvent;
    public bool isGeneratedEvent { get { return _isGeneratedEvent; } }

    void Start()
    {
        // Floor holds the room index chosen before this scene loaded. The EventView found here
        // replaces any one set in the inspector.
        roomEvent = Floor.GetRoomEvent(Floor.GetPlayingRoom());
        eventView = GameObject.Find("3DObjects").GetComponent<EventView>();

        // eventType is stored as an int, so each case casts the enum. An unknown value runs no
        // setup but still sets the flag below.
        switch(roomEvent.eventType)
        {
            case (int)RoomEventType.Monster : SetMonsterEvent(); break;
            case (int)RoomEventType.RareMonster : SetRareMonsterEvent(); break;
            case (int)RoomEventType.Item : SetItemEvent(); break;
            case (int)RoomEventType.Skill : SetSkillEvent(); break;
            case (int)RoomEventType.Shop : SetShopEvent(); break;
        }
        _isGeneratedEvent = true;
    }

    void SetMonsterEvent()
    {
        Team enemies = new Team();
        var period = Period.Present;
        MonsterData monsterData = MonsterList.GetEnemy(Period.Present)[roomEvent.eventSerial];
        // The room's period (-1 to 1) plus the floor's change of time picks the era. A sum of ±2
        // always shifts, ±1 shifts on a coin flip (the int Random.Range(0, 2) gives 0 or 1), and
        // any other sum keeps the present monster.
        switch(roomEvent.period + Floor.GetChangeOfTime())
        {
            case -2 :
                period = Period.Past; 
                monsterData = monsterData.GetPast();
                break;
            case -1 :
                if(Random.Range(0, 2) == 0)
                {
                    period = Period.Past;
                    monsterData = monsterData.GetPast();
                }
                break;
            case 1 :
                if(Random.Range(0, 2) == 0)
                {
                    period = Period.Future;
                    monsterData = monsterData.GetFuture();
                }
                break;
            case 2 :
                period = Period.Future;
                monsterData = monsterData.GetFuture();
                break;
        }        
        Enemy ene = new Enemy(monsterData);
        enemies.addMember(ene);
        // leastEnemy is the team's total size so far. Enemies from the same era are drawn until
        // the sizes add up to exactly 5, and any draw that would pass 5 is discarded. Example: a
        // leader of size 2, a draw of 4 rejected, then a draw of 3 accepted, for a total of 5.
        int leastEnemy = ene.status.Size;
        while(leastEnemy != 5)
        {
            Enemy _ene = MonsterList.GetRandomEnemy(period);
            if(leastEnemy + _ene.status.Size <= 5)
            {
                enemies.addMember(_ene);
                leastEnemy += _ene.status.Size;
            }
        }
        battleSetting.enemies = enemies;
        battleSetting.FEdata = roomEvent.fieldEffectData;

        foreach(Actor enemy in enemies.allMember)
        {
            Debug.Log(enemy.name);
        }
        Debug.Log(roomEvent.fieldEffectData.name);

        eventView.GenerateMonstaer(monsterData);
    }

    void SetRareMonsterEvent()
    {
        Team enemies = new Team();
        // Rare rooms index the rare list and take a single enemy with no era shift. RoomManager
        // draws their serial from that list's count.
        MonsterData monsterData = MonsterList.GetEnemy(Rarity.Rare)[roomEvent.eventSerial];
        enemies.addMember(new Enemy(monsterData));

        battleSetting.enemies = enemies;
        battleSetting.FEdata = roomEvent.fieldEffectData;
        Debug.Log(roomEvent.fieldEffectData.name);

        eventView.GenerateMonstaer(monsterData);
    }

    void SetItemEvent()
    {
        //アイテムイベント
        ItemData itemData = ItemList.GetItem(Period.Present)[roomEvent.eventSerial];
        switch(roomEvent.period + Floor.GetChangeOfTime())
        {
            case -2 :
                itemData = itemData.GetPast();
                break;
            case -1 :
                if(Random.Range(0, 2) == 0)
                {
                    itemData = itemData.GetPast();
                }
                break;
            case 1 :
                if(Random.Range(0, 2) == 0)
                {
                    itemData = itemData.GetFuture();
                }
                break;
            case 2 :
                itemData = itemData.GetFuture();
                break;
        }
        Debug.Log(itemData.name);
        eventView.GenerateItem(itemData);
    }

    /// <summary>
    /// The book kind flips with each one-step change of time. An even sum of eventSerial and change
    /// of time gives a technique book and an odd sum gives a magic book. In C# a negative odd sum
    /// yields -1, so it also takes the magic branch. Room uses the same test for its preview.
    /// </summary>
    void SetSkillEvent()
    {
        //スキルイベント
        if((roomEvent.eventSerial + Floor.GetChangeOfTime()) % 2 == 0) //技
        {
            AttackData attackData = AttackList.getRandomData();
            Attack attack = new Attack(attackData);
            Debug.Log(attackData.name);
            eventView.GenerateSkillBook();
        }
        else
        {
            MagicData magicData = MagicList.getRandomData();
            SubMagicData subMagicData = SubMagicList.getRandom();
            // A random sub-magic is attached before the magic is wrapped. The view shows the
            // generic magic book icon, not this data.
            magicData.subMagic = new SubMagic(subMagicData);
            Magic magic = new Magic(magicData);
            Debug.Log(magicData.name + " : " + subMagicData.name);
            eventView.GenerateMagicBook();
        }
    }

    void SetShopEvent()
    {
        ShopItemData[] shopItems = new ShopItemData[6];
        // generateArr is a 100-slot lookup table of item types. A uniform slot index therefore
        // draws each type with a probability equal to its slot count in percent.
        ItemType[]generateArr = new ItemType[100];
        // With the default weights {60, 40}, the item/skill/magic slot counts are: -2 → 40/20/40,
        // -1 → 20/20/60, 0 → 60/20/20, 1 → 20/60/20, 2 → 40/40/20. Any other sum leaves every slot
        // at the enum's default value.
        switch(roomEvent.period + Floor.GetChangeOfTime())
        {
            case -2 :
                for(int j = 0; j < 100; j++)
                {
                    if(j < ShopRateWight[1])
                    {
                        generateArr[j] = ItemType.item;
                    }
                    else if(ShopRateWight[1] <= j && j < 100 - ShopRateWight[1])
                    {
                        generateArr[j] = ItemType.skill;
                    }
                    else
                    {
                        generateArr[j] = ItemType.magic;
                    }
                }
                break;
            case -1 :
                for(int j = 0; j < 100; j++)
                {
                    if(j < (100 - ShopRateWight[0]) / 2)
                    {
                        generateArr[j] = ItemType.item;
                    }
                    else if((100 - ShopRateWight[0]) / 2 <= j && j < 100 - ShopRateWight[0])
                    {
                        generateArr[j] = ItemType.skill;
                    }
                    else
                    {
                        generateArr[j] = ItemType.magic;
                    }
                }
                break;
            case 0 :
                for(int j = 0; j < 100; j++)
                {
                    if(j < ShopRateWight[0])
                    {
                        generateArr[j] = ItemType.item;
                    }
                    else if(ShopRateWight[0] <= j && j < 50 + ShopRateWight[0] / 2)
                    {
                        generateArr[j] = ItemType.skill;
                    }
                    else
                    {
                        generateArr[j] = ItemType.magic;
                    }
                }
                break;
            case 1 : 
                for(int j = 0; j < 100; j++)
                {
                    if(j < (100 - ShopRateWight[0]) / 2)
                    {
                        generateArr[j] = ItemType.item;
                    }
                    else if((100 - ShopRateWight[0]) / 2 <= j && j < 50 + ShopRateWight[0] / 2)
                    {
                        generateArr[j] = ItemType.skill;
                    }
                    else
                    {
                        generateArr[j] = ItemType.magic;
                    }
                }
                break;
            case 2 :
                for(int j = 0; j < 100; j++)
                {
                    if(j < ShopRateWight[1])
                    {
                        generateArr[j] = ItemType.item;
                    }
                    else if(ShopRateWight[1] <= j && j < 2 * ShopRateWight[1])
                    {
                        generateArr[j] = ItemType.skill;
                    }
                    else
                    {
                        generateArr[j] = ItemType.magic;
                    }
                }
                break;
        }
        // Each of the six picks uses its own slot from the int Random.Range(0, 100), whose upper
        // bound is excluded, so slots 0 to 99 are equally likely.
        for(int j = 0; j < shopItems.Length; j++)
        {
            int tableIndex = Random.Range(0, 100);
            shopItems[j] = ShopItemList.GetRandomData(generateArr[tableIndex]);
        }

        foreach(ShopItemData shopItemData in shopItems)
        {
            Debug.Log(shopItemData.names[0]);
        }
        // EventView places these panels at its itemPos entries, one per shop item.
        eventView.GenerateItems(shopItems);
    }
}
