/*
 * Keeps the twelve room events in Floor. Start generates a fresh set when Floor has none.
 * Otherwise it refills rooms emptied on an earlier visit and empties the room just cleared,
 * counting the clear. isRoomsGenerated then releases the Room previews. ChangeRoom rotates field
 * effects among the rooms that still hold events.
 */
using System.Linq;
using System;
using UnityEngine;
using RogueSystem;

public class RoomManager : MonoBehaviour
{
    public bool isRoomsGenerated{get; private set;}

    //各イベントの発生率の設定
    //例) {monsterrrr, 2, 6}, {item, 1, 5}はmonsterは部屋数の2~6割、itemは1~5割
    [SerializeField] EventRange[] eventRanges = new EventRange[5];

    (int, int, int)[] numberRanges;

    /// <summary>
    /// Each tuple is (event type, room count, serial range), and eventRanges must have entries for
    /// types 0 to 4. Counts use max + 1 because the int Random.Range excludes its upper bound. The
    /// monster count takes randomRange[1] as is and comes last, so it fills whatever rooms remain.
    /// </summary>
    void Start()
    {
        //生成済みの部屋をそのまま拾う

        //eventRangesをもとに、それぞれの生成する個数をランダムで決める
        numberRanges = new (int, int, int)[]
        {
            (1, UnityEngine.Random.Range(eventRanges[1].randomRange[0], eventRanges[1].randomRange[1] + 1), MonsterList.GetEnemy(Rarity.Rare).Count),
            (4, UnityEngine.Random.Range(eventRanges[4].randomRange[0], eventRanges[4].randomRange[1] + 1), 1),
            (3, UnityEngine.Random.Range(eventRanges[3].randomRange[0], eventRanges[3].randomRange[1] + 1), 2),
            (2, UnityEngine.Random.Range(eventRanges[2].randomRange[0], eventRanges[2].randomRange[1] + 1), ItemList.GetItem(Period.Present).Count),
            (0, eventRanges[0].randomRange[1], MonsterList.GetEnemy(Period.Present).Count)
        };
        
        if(Floor.GetRoomEvents() == null)
        {
            GenerateRooms();
        }
        else
        {
            for(int i = 0; i < 12; i++)
            {
                RoomEvent roomEvent = Floor.GetRoomEvent(i);
                // A null entry is the room cleared on the previous visit; it is refilled with a
                // new event.
                if(roomEvent == null)
                {
                    RegeneRoom(i);
                }
                else if(roomEvent.isCleared)
                {
                    // This uses the playing room rather than i, so only the room just left is
                    // emptied, counted and remembered. A playing room of -1 means none.
                    Floor.SetRoomEvent(Floor.GetPlayingRoom(), null);
                    Floor.AddClearCount();
                    Floor.SetClearedRoom(Floor.GetPlayingRoom());
                    Floor.SetPlayingRoom(-1);
                }
            }
        }
        Debug.Log("クリア数 : " + Floor.GetClearCount() + ", クリア済みの部屋 : " + Floor.GetClearedRoom());

        isRoomsGenerated = true;
    }

    void GenerateRooms()
    {
        var roomEvents = new RoomEvent[12];
        for(int i = 0; i < 12; i++)
        {
            roomEvents[i] = new RoomEvent();
            roomEvents[i].period = UnityEngine.Random.Range(-1, 2); //-1, 0, 1
            roomEvents[i].fieldEffectData = FieldEffectList.getRandomData();
        }

        int sum = 0;
        var freeRooms = new System.Collections.Generic.List<int>();
        for(int i = 0; i < 12; i++) { freeRooms.Add(i); }
        foreach(var param in numberRanges)
        {
            int from = sum;
            sum += param.Item2;
            // Types take the twelve rooms in tuple order, and the running total is capped at 12.
            // Example: counts of 1, 1, 2, 3 and 6 add up to 13, so monsters get only 5 rooms.
            if(sum > 12) { sum = 12; }

            //一個ずつ配分をする
            for(int i = from; i < sum; i++)
            {
                // Rooms are drawn from freeRooms without replacement, so no room gets two types.
                int rndnum = UnityEngine.Random.Range(0, freeRooms.Count);
                roomEvents[freeRooms[rndnum]].eventType = param.Item1;
                roomEvents[freeRooms[rndnum]].eventSerial = UnityEngine.Random.Range(0, param.Item3);

                freeRooms.RemoveAt(rndnum);
            }
        }

        Floor.SetRoomEvents(roomEvents);
        Floor.SetClearedRoom(-1);
    }

    void RegeneRoom(int roomNumber)
    {
        // Builds a weighted table. Weights {3, 1, 2, 2, 0} give [0,0,0,1,2,2,3,3], so type 0 comes
        // up 3 times in 8, and a weight of 0 leaves that type out.
        int[] weightedTypes = new int[eventRanges.Sum(range => range.regeneRateWaight)];
        int j = 0;
        for(int i = 0; i < eventRanges.Length; i++)
        {
            for(int k = j; k < j + eventRanges[i].regeneRateWaight; k++)
            {
                weightedTypes[k] = i;
            }
            j += eventRanges[i].regeneRateWaight;
        }

        RoomEvent roomEvent = new RoomEvent();
        roomEvent.period = UnityEngine.Random.Range(-1, 2);
        roomEvent.fieldEffectData = FieldEffectList.getRandomData();
        int eventType = weightedTypes[UnityEngine.Random.Range(0, weightedTypes.Length)];
        roomEvent.eventType = eventType;
        roomEvent.eventSerial = UnityEngine.Random.Range(0, numberRanges.First(r => r.Item1 == eventType).Item3);

        Floor.SetRoomEvent(roomNumber, roomEvent);
    }

    //FieldEffectを(timeDir * 部屋番号)だけ移動
    public void ChangeRoom(int timeDir, int coef)
    {
        // 攻略済みで空の部屋(null)を除いた部屋の間で移動する
        int[] rooms = Enumerable.Range(0, 12).Where(i => Floor.GetRoomEvent(i) != null).ToArray();
        var fieldArray = new FieldEffectData[rooms.Length];
        var dirArray = new FieldEffectData[rooms.Length];

        for(int i = 0; i < rooms.Length; i++)
        {
            fieldArray[i] = Floor.GetRoomEvent(rooms[i]).fieldEffectData;
        }

        // Rotates field effects by coef among the remaining rooms. With coef 1, [A,B,C,D] becomes
        // [D,A,B,C] for timeDir 1 and [B,C,D,A] for -1. coef must not exceed the number of
        // remaining rooms, or Array.Copy throws on a negative length.
        if(timeDir == 1)
        {
            Array.Copy(fieldArray, rooms.Length - coef, dirArray, 0, coef);
            Array.Copy(fieldArray, 0, dirArray, coef, rooms.Length - coef);
        }
        else if(timeDir == -1)
        {
            Array.Copy(fieldArray, 0, dirArray, rooms.Length - coef, coef);
            Array.Copy(fieldArray, coef, dirArray, 0, rooms.Length - coef);
        }

        for(int i = 0; i < rooms.Length; i++)
        {
            Floor.GetRoomEvent(rooms[i]).fieldEffectData = dirArray[i];
        }
    }
}

[System.Serializable]
class EventRange
{
    /// <summary>
    /// The weight applies when a room is refilled. randomRange holds the inclusive minimum and
    /// maximum room count for a fresh floor.
    /// </summary>
    public int regeneRateWaight;
    public int[] randomRange = new int[2];
}
