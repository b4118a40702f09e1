// Builds the scene "Title" (the character select screen) from what SelectMenu and UISelectCharacter look up.
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public static class TitleScene
{
    public static void Build()
    {
        GameHost.AddLoadActionData();

        // キャラクターボタン: 子0は選択中に光る画像
        GameObject character = EngineLoop.CreatePrefab("Character");
        foreach (Type t in new[] { typeof(Button), typeof(Image), typeof(UISelectCharacter) })
        {
            character.AddComponent(t);
        }
        GameHost.Make("Select", character.transform, typeof(Image)).GetComponent<Image>().enabled = false;

        Transform canvas = GameHost.Make("Canvas", null, typeof(Canvas)).transform;
        GameHost.Make("player", canvas, typeof(RectTransform));
        foreach (string name in new[] { "name", "type", "explanation" })
        {
            GameHost.Make(name, canvas, typeof(TextMeshProUGUI));
        }

        var menu = GameHost.Make("SelectMenu", null, typeof(SelectMenu)).GetComponent<SelectMenu>();
        GameHost.Set(menu, "CharacterPrefab", character);
        GameHost.Set(menu, "team", GameHost.Setting);
    }
}
