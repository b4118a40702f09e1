// Tests of the room event ("room"): each event built and shown, era shifts, team filling, the shop table.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using BattleSystem;
using RogueSystem;
using UnityEngine;
using Xunit;

/// <summary>
/// Enters the room scene with a hand-set event in room 0 and checks what the scene builds from it.
/// The checks cover the panel count and battle setup for each event type, and the era shift of
/// monsters and items from the room's period plus the clock. They also cover an enemy team filled
/// to a total size of 5 and the mix of shop wares for each period sum. EnterRoom reuses
/// RogueTests.StartFloor and Line, so each call starts a fresh floor with its own seed before the
/// event is overwritten.
/// </summary>
public class RoomTests
{
    /// <summary>Starts a floor, gives room 0 the event, sets the clock and enters the room as the host does.</summary>
    static RoomEvent EnterRoom(int type, int period, int clock = 0, int serial = 0, int seed = 1)
    {
        RogueTests.StartFloor(seed);
        RoomEvent room = Floor.GetRoomEvent(0);
        (room.eventType, room.period, room.eventSerial) = (type, period, serial);
        Floor.SetChangeOfTime(clock);
        RogueTests.Line("Tester.enterButtons[0]=true");
        Assert.Equal("room", EngineLoop.ActiveSceneName);
        return room;
    }

    static Transform Panels() => GameObject.Find("3DObjects").transform;

    static MonsterData Data(Actor actor) => MonsterList._List.Single(m => m.name == actor.name);

    [Fact]
    public void EachEventIsShownAndClearingReturnsToTheFloor()
    {
        // Expected child counts under 3DObjects for types 0 to 4.
        int[] panels = { 1, 1, 1, 1, 7 };
        for (int type = 0; type < 5; type++)
        {
            RoomEvent room = EnterRoom(type, 0);
            Assert.Equal(panels[type], Panels().childCount);
            // Types 0 and 1 set up a battle. The room's field effect becomes the battle's, the
            // lead enemy's rarity has the same number as the type, and its image is on the first
            // panel.
            if (type <= 1)
            {
                Assert.Same(room.fieldEffectData, GameHost.Setting.FEdata);
                Assert.Equal((Rarity)type, Data(GameHost.Setting.enemies.allMember[0]).rarity);
                Assert.Same(Data(GameHost.Setting.enemies.allMember[0]).image, Panels().GetChild(0).GetComponent<MeshRenderer>().material.GetTexture("_BaseMap"));
            }
            RogueTests.Line("SampleEvent.clearEvent=true");
            Assert.Equal("rogue", EngineLoop.ActiveSceneName);
            // Each pass starts a new floor, so the clear count is 1 every time and room 0 is
            // emptied.
            Assert.Equal(1, Floor.GetClearCount());
            Assert.Null(Floor.GetRoomEvent(0));
            Assert.Empty(EngineLoop.Errors);
        }
    }

    [Fact]
    public void MonsterAndItemShiftEraByPeriodPlusClockAndTeamFillsToFive()
    {
        // (部屋の時代, 時計, ずれうる向き): ±2 は必ず、±1 は半々、0 と ±3 はずれない
        foreach (var (period, clock, dir, sure) in new[] { (1, 1, 1, true), (-1, -1, -1, true), (1, -1, 0, true), (1, 2, 0, true), (1, 0, 1, false), (-1, 0, -1, false) })
        {
            var seen = new HashSet<bool>();
            for (int seed = 1; seed <= 8; seed++)
            {
                // Serial 2 selects the third present-era monster, and serial 1 below the second
                // present-era item.
                EnterRoom(0, period, clock, 2, seed);
                MonsterData present = MonsterList.GetEnemy(Period.Present)[2];
                MonsterData shifted = dir > 0 ? present.GetFuture() : dir < 0 ? present.GetPast() : present;
                List<Actor> team = GameHost.Setting.enemies.allMember;
                MonsterData lead = Data(team[0]);
                // For period 1 and clock 1 the sum is 2, so the lead must be the future form. For
                // period 1 and clock 0 either form may come.
                Assert.True(lead == shifted || !sure && lead == present);
                seen.Add(lead == shifted);
                Assert.Equal(5, team.Sum(m => m.status.Size));
                // The whole team shares the lead's era.
                Assert.All(team, m => Assert.Equal(lead.period, Data(m).period));

                EnterRoom(2, period, clock, 1, seed);
                ItemData item = ItemList.GetItem(Period.Present)[1];
                ItemData shiftedItem = dir > 0 ? item.GetFuture() : dir < 0 ? item.GetPast() : item;
                // The item room logs the name of the item it gives.
                Assert.True(EngineLoop.Logs.Contains(shiftedItem.name) || !sure && EngineLoop.Logs.Contains(item.name));
                Assert.Empty(EngineLoop.Errors);
            }
            // Over eight seeds a sure case sees one outcome, and a half case must see both.
            Assert.Equal(sure ? 1 : 2, seen.Count);
        }
    }

    [Fact]
    public void ShopWaresFollowTheWeightTableOfThePeriodSum()
    {
        // 時代の和ごとの アイテム・技・魔法 の割合(%)
        var table = new Dictionary<int, int[]>
        {
            [-2] = new[] { 40, 20, 40 }, [-1] = new[] { 20, 20, 60 }, [0] = new[] { 60, 20, 20 }, [1] = new[] { 20, 60, 20 }, [2] = new[] { 40, 40, 20 },
        };
        EnterRoom(4, 0);
        var manager = GameObject.Find("EventManager").GetComponent<EventManager>();
        MethodInfo shop = typeof(EventManager).GetMethod("SetShopEvent", BindingFlags.Instance | BindingFlags.NonPublic);
        string[][] names = { ItemList.getAllNames(), AttackList.getAllNames(), MagicList.getAllNames() };
        foreach (var (sum, rates) in table)
        {
            // The room's period field is set to the period sum under test, since SetShopEvent
            // reads it from the room event.
            manager.roomEvent.period = sum;
            EngineLoop.Logs.Clear();
            for (int i = 0; i < 100; i++)
            {
                shop.Invoke(manager, null);
            }
            // Each call logs six wares, so 100 calls give 600 lines.
            Assert.Equal(600, EngineLoop.Logs.Count);
            for (int k = 0; k < 3; k++)
            {
                // Lines that equal a name from list k, divided by 6, give that kind's percentage.
                // For example, 240 item lines out of 600 make 40%. A margin of 7 points allows for
                // chance.
                Assert.InRange(EngineLoop.Logs.Count(names[k].Contains) / 6.0, rates[k] - 7, rates[k] + 7);
            }
        }
        Assert.Empty(EngineLoop.Errors);
    }
}
