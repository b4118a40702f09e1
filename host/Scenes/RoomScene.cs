// Builds the "room" scene: the entered room's event, its clear hook and the panels that show it.
using UnityEngine;

public static class RoomScene
{
    public static void Build()
    {
        GameHost.AddLoadActionData();
        var manager = GameHost.Make("EventManager", null, typeof(EventManager));
        GameHost.Set(manager.GetComponent<EventManager>(), "battleSetting", GameHost.Setting);
        GameHost.Make("SampleEvent", manager.transform, typeof(SampleEvent));

        GameObject panel = EngineLoop.CreatePrefab("Panel");
        panel.AddComponent<MeshRenderer>();
        var view = GameHost.Make("3DObjects", null, typeof(EventView)).GetComponent<EventView>();
        GameHost.Set(view, "panelPrefub", panel);
        GameHost.Set(view, "material", new Material());
        GameHost.Set(view, "marchantImage", new Texture2D(480, 480));
        GameHost.Set(view, "iconImages", new[] { new Texture2D(320, 320), new Texture2D(320, 320) });
        // 商品は3列2段
        var itemPos = new Vector3[6];
        for (int i = 0; i < 6; i++)
        {
            itemPos[i] = new Vector3(1.5f * (i % 3 - 1), i / 3, 1f);
        }
        GameHost.Set(view, "itemPos", itemPos);
    }
}
