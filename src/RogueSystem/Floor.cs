/*
 * Holds the run's dungeon progress in static fields, so every caller shares one copy. It tracks
 * the floor number, the rooms cleared on this floor, the room being played and the one last
 * cleared, plus the clock-hand values and room events set for the floor. Progress moves through
 * ClimbNewFloor, which bumps the floor and resets the rest, and through plain static getters and
 * setters. Both arrays start null and must be supplied through SetClockHands and SetRoomEvents
 * before any per-index access. RoomEvent describes one room, and RoomEventType names its eventType
 * numbers.
 */
using UnityEngine;

namespace RogueSystem
{
    /// <summary>ローグライクダンジョンを進める時に必要な値を保持</summary>
    public class Floor
    {
        /// <summary>現在の階</summary>
        [SerializeField] static int floorNumber;
        /// <summary>現在の階のクリア数</summary>
        [SerializeField] static int clearCount;
        // ハイパーロデレムフェイズが発動0、発動していないなら1
        [SerializeField] static int changeOfTime;
        /// <summary>プレイ中の部屋</summary>
        [SerializeField] static int playingRoom;
        /// <summary>クリアした部屋</summary>
        [SerializeField] static int clearedRoom;

        /// <summary>秒針の数値</summary>
        [SerializeField] static int[] clockHands;
        // 現在の階に設定されているイベント
        [SerializeField] static RoomEvent[] roomEvents;

        /// <summary>
        /// This is an instance constructor, yet it resets the shared static state to floor 1 with
        /// nothing cleared. Creating any Floor therefore starts the progress over.
        /// </summary>
        public Floor()
        {
            floorNumber = 1;
            clearCount = 0;
            changeOfTime = 0;
            // -1 means no room is being played or has been cleared yet.
            playingRoom = -1;
            clearedRoom = -1;
            clockHands = null;
            roomEvents = null;
        }

        /// <summary>新たな階に移動する時の値更新</summary>
        public static void ClimbNewFloor()
        {
            // Only the floor number carries over; everything else returns to the start values the
            // constructor uses.
            floorNumber++;
            clearCount = 0;
            changeOfTime = 0;
            playingRoom = -1;
            clearedRoom = -1;
            clockHands = null;
            roomEvents = null;
        }

        /// <summary>GetFloorNumber</summary>
        /// <returns>現在の階</returns>
        public static int GetFloorNumber()
        {
            return floorNumber;
        }

        /// <summary>SetFloorNumber</summary>
        /// <param name="value">現在の階に設定する値</param>
        public static void SetFloorNumber(int value)
        {
            // Stores any value as given; ClimbNewFloor then counts up from it.
            floorNumber = value;
        }

        /// <summary>GetClearCount</summary>
        /// <returns>現在の階の部屋を何部屋クリアしたかを返す</returns>
        public static int GetClearCount()
        {
            return clearCount;
        }

        /// <summary>現在の階の部屋を1部屋クリアした時に増やす</summary>
        public static void AddClearCount()
        {
            // Counts rooms cleared on this floor; ClimbNewFloor and the constructor reset it to 0.
            clearCount++;
        }

        /// <summary>GetChangeOfTime</summary>
        /// <returns>ハイパーロデレムフェイズの使用判定を返す</returns>
        public static int GetChangeOfTime()
        {
            return changeOfTime;
        }

        /// <summary>SetChangeOfTime</summary>
        /// <param name="value">ハイパーロデレムフェイズの使用判定を設定する</param>
        public static void SetChangeOfTime(int value)
        {
            changeOfTime = value;
        }

        /// <summary>GetPlayingRoom</summary>
        /// <returns>プレイ中の部屋を返す</returns>
        public static int GetPlayingRoom()
        {
            return playingRoom;
        }

        /// <summary>SetPlayingRoom</summary>
        /// <param name="value">プレイ中の部屋を設定する</param>
        public static void SetPlayingRoom(int value)
        {
            playingRoom = value;
        }

        /// <summary>GetClearedRoom</summary>
        /// <returns>クリアした部屋を返す</returns>
        public static int GetClearedRoom()
        {
            return clearedRoom;
        }

        /// <summary>SetClearedRoom</summary>
        /// <param name="value">クリアした部屋を設定する</param>
        public static void SetClearedRoom(int value)
        {
            clearedRoom = value;
        }

        /// <summary>GetClockHands</summary>
        /// <returns>秒針の配列を返す</returns>
        public static int[] GetClockHands()
        {
            // Returns the stored array itself, so changes made through it alter the shared values.
            return clockHands;
        }

        /// <summary>GetClockHand</summary>
        /// <param name="index">請求する秒針の要素数</param>
        /// <returns>指定した秒針の数値を返す</returns>
        public static int GetClockHand(int index)
        {
            // Throws NullReferenceException until SetClockHands has run, and
            // IndexOutOfRangeException for an index outside the array.
            return clockHands[index];
        }

        /// <summary>SetClockHand</summary>
        /// <param name="index">設定する要素数</param>
        /// <param name="value">設定する値</param>
        public static void SetClockHand(int index, int value)
        {
            // Writes into the shared array in place, so anyone holding it from GetClockHands sees
            // the change.
            clockHands[index] = value;
        }

        /// <summary>SetClockHands</summary>
        /// <param name="values">秒針の配列にセットする値</param>
        public static void SetClockHands(int[] values)
        {
            // Keeps the caller's array, not a copy, so later changes to it show here.
            clockHands = values;
        }

        /// <summary>GetRoomEvents</summary>
        /// <returns>部屋で起きるイベントの配列を返す</returns>
        public static RoomEvent[] GetRoomEvents()
        {
            return roomEvents;
        }

        /// <summary>GetRoomEvent</summary>
        /// <param name="index">請求する見える部屋の要素数</param>
        /// <returns>指定した見える部屋のデータを返す</returns>
        public static RoomEvent GetRoomEvent(int index)
        {
            // Follows the same rules as GetClockHand: SetRoomEvents must run first, and the index
            // must be inside the array.
            return roomEvents[index];
        }

        /// <summary>SetRoomEvent</summary>
        /// <param name="index">設定する要素数</param>
        /// <param name="value">設定する値</param>
        public static void SetRoomEvent(int index, RoomEvent value)
        {
            // Replaces the slot in the shared array with the given RoomEvent reference, without
            // copying it.
            roomEvents[index] = value;
        }

        /// <summary>SetRoomEvents</summary>
        /// <param name="values">見える部屋の配列にセットする値</param>
        public static void SetRoomEvents(RoomEvent[] values)
        {
            roomEvents = values;
        }
    }

    /// <summary>それぞれの部屋で行われるイベント</summary>
    [System.Serializable]
    public class RoomEvent
    {
        /// <summary>部屋がクリアされていればtrue</summary>
        public bool isCleared;
        /// <summary>その部屋の時代を指す番号値</summary>
        public int period;
        /// <summary>その部屋に設定されたイベントを指す番号値</summary>
        public int eventType;
        /// <summary>共通イベントなら-1を入れておく</summary>
        public int eventSerial;
        public FieldEffectData fieldEffectData;
    }

    /// <summary>RoomEvent.eventTypeの番号値</summary>
    public enum RoomEventType { Monster = 0, RareMonster = 1, Item = 2, Skill = 3, Shop = 4 }
}
