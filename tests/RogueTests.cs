// Tests of the roguelike floor ("rogue"): its rooms, the clock, entering and clearing rooms, stairs.
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using RogueSystem;
using UnityEngine;
using Xunit;

/// <summary>
/// Drives the rogue floor scene through host input lines and checks the static Floor state
/// afterwards. The checks cover the twelve rooms logged at start, clock hands that turn by 1, 2 and
/// 3 steps, room field effects rotating with the clock, and rooms cleared by entering the room
/// scene and setting its clear flag. They also cover the stairs and the boss leading to the next
/// floor, and the counts, bounds and weights of room generation. StartFloor must open each fact so
/// the floor starts fresh. Line and ClearRoom let a few frames pass, so the scene reacts before the
/// asserts read Floor.
/// </summary>
public class RogueTests
{
    /// <summary>Starts a new game (Floor is static) on a new floor.</summary>
    internal static void StartFloor(int seed = 1)
    {
        // The instance is discarded; only the constructor's effect is wanted, and it runs before
        // the scene loads.
        new Floor();
        Play.Start("rogue", seed);
        // The extra frames let the floor scene build and log its rooms before the caller reads
        // them.
        Play.Frames(3);
    }

    /// <summary>Runs a host input line (an Inspector change), then lets a few frames pass.</summary>
    internal static void Line(string line)
    {
        Program.Run(line);
        Play.Frames(4);
    }

    internal static void ClearRoom(int room)
    {
        // The scene name is asserted after both steps, so a stuck transition fails here rather
        // than in a later check.
        Line($"Tester.enterButtons[{room}]=true");
        Assert.Equal("room", EngineLoop.ActiveSceneName);
        Line("SampleEvent.clearEvent=true");
        Assert.Equal("rogue", EngineLoop.ActiveSceneName);
    }

    /// <summary>
    /// Counts log lines that begin with a number and " : ". There are 12 after the start and 24
    /// after one clock turn, one line per room each time the rooms are listed.
    /// </summary>
    static int RoomLogs() => EngineLoop.Logs.Count(l => Regex.IsMatch(l, @"^\d+ : "));

    static T Find<T>(string name) => GameObject.Find(name).GetComponent<T>();

    /// <summary>
    /// Snapshot of each room's field effect, indexed by room number. It throws if a room is empty,
    /// because GetRoomEvent then gives null.
    /// </summary>
    static FieldEffectData[] Effects() => Enumerable.Range(0, 12).Select(i => Floor.GetRoomEvent(i).fieldEffectData).ToArray();

    [Fact]
    public void FloorTurnsClockEntersRoomsAndClimbs()
    {
        StartFloor();
        Assert.Equal(12, RoomLogs());
        int[] hands = Floor.GetClockHands().ToArray();
        // The three hands must differ so each hand's own step can be told apart below.
        Assert.Equal(3, hands.Distinct().Count());
        FieldEffectData[] effects = Effects();

        Line("Tester.clockSwitch=1");
        // A forward switch adds 1, 2 and 3 modulo 12. For example, hands 11, 4 and 10 become 0, 6
        // and 1.
        Assert.Equal(new[] { (hands[0] + 1) % 12, (hands[1] + 2) % 12, (hands[2] + 3) % 12 }, Floor.GetClockHands());
        // The effects rotate one room with the switch, so room 0 now holds what room 11 held.
        Assert.Equal(effects[11], Floor.GetRoomEvent(0).fieldEffectData);
        Assert.Equal(24, RoomLogs());
        Line("Tester.clockSwitch=-1");
        // With the switch at -1, each hand stands one backward step from its starting place.
        // Adding 11, 10 and 9 modulo 12 is the same as subtracting 1, 2 and 3.
        Assert.Equal(new[] { (hands[0] + 11) % 12, (hands[1] + 10) % 12, (hands[2] + 9) % 12 }, Floor.GetClockHands());
        // The effects are one room the other way from the start, so room 0 holds room 1's.
        Assert.Equal(effects[1], Floor.GetRoomEvent(0).fieldEffectData);

        for (int n = 1; n <= 4; n++)
        {
            ClearRoom(n);
            Assert.Equal(n, Floor.GetClearCount());
            Assert.Contains(n + " : 攻略済み", EngineLoop.Logs);
        }
        // 空の部屋があっても時計は回る
        Line("Tester.clockSwitch=1");
        // Room 4 was cleared and is still the empty slot after the turn.
        Assert.Null(Floor.GetRoomEvent(4));
        Play.Frames(2);
        // Four clears open the stairs; the two frames let FloorManager react.
        Assert.True(Find<FloorManager>("FloorManager").isOpenedStairs);
        Line("Tester.nextFloorButton=true");
        Assert.Equal(2, Floor.GetFloorNumber());
        // The next floor starts with all twelve rooms filled again.
        Assert.Equal(12, Enumerable.Range(0, 12).Count(i => Floor.GetRoomEvent(i) != null));
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void ClearedRoomIsRefilledNextVisitAndBossStaysAfterRoomsClose()
    {
        StartFloor();
        Floor.SetFloorNumber(3);
        ClearRoom(5);
        ClearRoom(2);
        Assert.NotNull(Floor.GetRoomEvent(5));
        // Clearing room 2 refilled room 5, cleared earlier, while room 2 itself stays empty and is
        // reported as the cleared room.
        Assert.Null(Floor.GetRoomEvent(2));
        Assert.Equal(2, Floor.GetClearedRoom());

        foreach (int room in new[] { 7, 8 })
        {
            ClearRoom(room);
        }
        Play.Frames(2);
        // After four clears the battle setting holds a single enemy. Its data, found by name, has
        // Boss rarity.
        Assert.Equal(Rarity.Boss, MonsterList._List.Single(m => m.name == GameHost.Setting.enemies.allMember.Single().name).rarity);
        foreach (int room in new[] { 0, 1, 3, 4 })
        {
            ClearRoom(room);
        }
        Play.Frames(2);
        // With eight rooms cleared the floor drops its room list.
        Assert.Null(Floor.GetRoomEvents());
        int[] hands = Floor.GetClockHands().ToArray();
        Line("Tester.clockSwitch=1");
        Line("Tester.enterButtons[6]=true");
        // With no rooms left, neither the clock switch nor an enter button acts: the hands stay
        // put and the scene stays rogue.
        Assert.Equal(hands, Floor.GetClockHands());
        Assert.Equal("rogue", EngineLoop.ActiveSceneName);
        Line("Tester.bossEncountButton=true");
        // Beating the boss on floor 3 leads to floor 4.
        Assert.Equal(4, Floor.GetFloorNumber());
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void RoomsAreDrawnWithinTheirCountsAndBounds()
    {
        int[] bounds = null;
        for (int seed = 1; seed <= 5; seed++)
        {
            StartFloor(seed);
            // The bounds are filled only on the first seed, once data is loaded. Each entry is the
            // number of serials allowed for the event type at that index.
            bounds ??= new[] { MonsterList.GetEnemy(Period.Present).Count, MonsterList.GetEnemy(Rarity.Rare).Count, ItemList.GetItem(Period.Present).Count, 2, 1 };
            var rooms = Floor.GetRoomEvents();
            int Count(int type) => rooms.Count(r => r.eventType == type);
            // On every floor there is at most one type-1 room, one or two each of types 4 and 3,
            // and one to five of type 2.
            Assert.InRange(Count(1), 0, 1);
            Assert.InRange(Count(4), 1, 2);
            Assert.InRange(Count(3), 1, 2);
            Assert.InRange(Count(2), 1, 5);
            Assert.All(rooms, r => Assert.InRange(r.period, -1, 1));
            // For example, a type-3 room may only have serial 0 or 1.
            Assert.All(rooms, r => Assert.InRange(r.eventSerial, 0, bounds[r.eventType] - 1));
            Assert.All(rooms, r => Assert.NotNull(r.fieldEffectData));
        }

        // 再生成: 種類は重みで選ばれ、番号はその種類の範囲から
        MethodInfo regene = typeof(RoomManager).GetMethod("RegeneRoom", BindingFlags.Instance | BindingFlags.NonPublic);
        var drawn = Enumerable.Range(0, 400).Select(_ =>
        {
            // RegeneRoom is private, so it is called by reflection on room 0 of the last seed's
            // floor.
            regene.Invoke(Find<RoomManager>("RoomManager"), new object[] { 0 });
            return Floor.GetRoomEvent(0);
        }).ToList();
        for (int type = 0; type < 5; type++)
        {
            // Across 400 draws each type must reach its top serial. Max throws if a type never
            // came up.
            Assert.Equal(bounds[type] - 1, drawn.Where(r => r.eventType == type).Max(r => r.eventSerial));
        }
        // Type 0 must take between a quarter and a half of the draws.
        Assert.InRange(drawn.Count(r => r.eventType == 0), 100, 200);
        Assert.All(drawn, r => Assert.InRange(r.period, -1, 1));
    }

    [Fact]
    public void ChangeRoomShiftsFieldEffectsAndHandsWrap()
    {
        StartFloor();
        var rooms = Find<RoomManager>("RoomManager");
        FieldEffectData[] start = Effects();
        // Three rooms backward: room i takes what room i+3 held, so room 10 takes room 1's.
        rooms.ChangeRoom(-1, 3);
        Assert.Equal(Enumerable.Range(0, 12).Select(i => start[(i + 3) % 12]), Effects());
        // Three rooms forward undo the shift.
        rooms.ChangeRoom(1, 3);
        Assert.Equal(start, Effects());
        rooms.ChangeRoom(1, 1);
        // One room forward: room 0 takes room 11's.
        Assert.Equal(Enumerable.Range(0, 12).Select(i => start[(i + 11) % 12]), Effects());

        var clock = Find<ClockHandler>("ClockHandler");
        int[] coef = { 1, 2, 3 };
        Floor.SetClockHands(new[] { 11, 1, 10 });
        clock.MoveClockHands(1, coef);
        // Each hand moves by direction times its coefficient and wraps modulo 12: 11+1, 1+2 and
        // 10+3 give 0, 3 and 1.
        Assert.Equal(new[] { 0, 3, 1 }, Floor.GetClockHands());
        Floor.SetClockHands(new[] { 0, 1, 2 });
        clock.MoveClockHands(-1, coef);
        // Going backward wraps below zero: 0-1, 1-2 and 2-3 all give 11.
        Assert.Equal(new[] { 11, 11, 11 }, Floor.GetClockHands());
        Assert.Empty(EngineLoop.Errors);
    }
}
