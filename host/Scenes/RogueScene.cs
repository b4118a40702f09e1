// Builds the "rogue" scene: the floor of twelve rooms, its clock and the Inspector test hooks.
using System.Linq;
using UnityEngine;

public static class RogueScene
{
    // 部屋の種類ごとの {再生成の重み, 個数の下限, 上限}: 0 モンスター, 1 レア, 2 アイテム, 3 スキル, 4 ショップ
    static readonly int[][] Ranges = { new[] { 3, 2, 6 }, new[] { 1, 0, 1 }, new[] { 2, 1, 5 }, new[] { 1, 1, 2 }, new[] { 1, 1, 2 } };

    public static void Build()
    {
        GameHost.AddLoadActionData();
        GameHost.Set(GameHost.Make("FloorManager", null, typeof(FloorManager)).GetComponent<FloorManager>(), "battleSetting", GameHost.Setting);
        GameHost.Make("ClockHandler", null, typeof(ClockHandler));

        var roomManager = GameHost.Make("RoomManager", null, typeof(RoomManager));
        EventRange[] ranges = Ranges.Select(r => new EventRange { regeneRateWaight = r[0], randomRange = new[] { r[1], r[2] } }).ToArray();
        GameHost.Set(roomManager.GetComponent<RoomManager>(), "eventRanges", ranges);
        for (int i = 0; i < 12; i++)
        {
            GameHost.Set(GameHost.Make("Room" + i, roomManager.transform, typeof(Room)).GetComponent<Room>(), "roomNumber", i);
        }

        // Tester.Awake が FloorManager を探すので最後に作る
        GameHost.Make("Tester", null, typeof(Tester));
    }
}
