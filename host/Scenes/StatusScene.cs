// Builds the "StatusSetting" scene: the panel of six stat buttons and the exp text.
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class StatusScene
{
    public static void Build()
    {
        GameHost.AddLoadActionData();
        var panel = GameHost.Make("StatusSetting", null, typeof(Canvas), typeof(RectTransform), typeof(StatusSettingView));
        var view = panel.GetComponent<StatusSettingView>();
        GameHost.Set(view, "battleSetting", GameHost.Setting);
        var buttons = new System.Collections.Generic.List<StatusButton>();
        foreach (StatusType type in System.Enum.GetValues(typeof(StatusType)))
        {
            var button = GameHost.Make(type.ToString(), panel.transform, typeof(RectTransform), typeof(Image), typeof(Button));
            var text = GameHost.Make("Text", button.transform, typeof(RectTransform), typeof(TextMeshProUGUI));
            buttons.Add(new StatusButton { button = button.GetComponent<Button>(), tmp = text.GetComponent<TMP_Text>(), type = type });
        }
        GameHost.Set(view, "statusButtons", buttons);
        // EventSystem の First Selected: キーで押せるように最初のボタンを選んでおく
        EventSystem.current.SetSelectedGameObject(buttons[0].button.gameObject);
        GameHost.Set(view, "exp", GameHost.Make("Exp", panel.transform, typeof(RectTransform), typeof(TextMeshProUGUI)).GetComponent<TMP_Text>());
    }
}
