// Builds the battle scene "BatteScene" from what BattleManager, the BattleView classes, BGM, SoundEffect, QView, ButtonMark and MoveCommand look up.
using System;
using System.Collections.Generic;
using BattleSystem;
using BattleView;
using CriWare;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public static class BattleScene
{
    public static void Build()
    {
        GameHost.AddLoadActionData();

        // BGMと効果音(子0: UI音, 子1: ダメージ・敵死亡)
        GameObject bgm = GameHost.Make("BGM", null, typeof(BGM), typeof(SoundEffect), typeof(CriAtomSource));
        GameHost.Make("SE", bgm.transform, typeof(AudioSource));
        GameHost.Make("SE2", bgm.transform, typeof(AudioSource));
        GameHost.Set(bgm.GetComponent<BGM>(), "BGMs", new List<string> { "battle_riphals", "battle_wicca" });
        var sounds = new List<SoundEffect.SoundDictionary>();
        foreach (string se in new[] { "選択", "選択移動", "timeline", "フォーカスタイムライン", "ダメージ", "敵死亡" })
        {
            sounds.Add(new SoundEffect.SoundDictionary { soundName = se, clip = new AudioClip { name = se } });
        }
        GameHost.Set(bgm.GetComponent<SoundEffect>(), "soundEffectList", sounds);

        Transform ui = GameHost.Make("UI", null, typeof(Canvas)).transform;
        GameHost.Make("PlayerCostUI", GameHost.Make("infoUI", ui).transform);

        // 3D: 役者の板とHPバー、エフェクト
        GameObject plane = EngineLoop.CreatePrefab("ActorPlane");
        plane.AddComponent<MeshRenderer>();
        GameObject enemyBar = EngineLoop.CreatePrefab("EnemyHPBar");
        var bar = enemyBar.AddComponent<EnemyHPBar>();
        GameHost.Set(bar, "hpbar", NewImage("HP", enemyBar.transform));
        GameHost.Set(bar, "elementIcon", NewImage("Element", enemyBar.transform));
        var elements = new List<ElementIcon>();
        foreach (ElementType e in Enum.GetValues(typeof(ElementType)))
        {
            elements.Add(new ElementIcon { element = e, image = new Texture2D(32, 32) });
        }
        GameHost.Set(bar, "elements", elements);
        bar.rt = enemyBar.AddComponent<RectTransform>();

        Transform player = GameHost.Make("Player", ui).transform;
        NewText("Name", player);
        Transform panel = GameHost.Make("Unmasked Panel", player).transform;
        NewImage("Chara", panel);
        GameObject currentHP = GameHost.Make("CurrentHP", GameHost.Make("HPbar", panel).transform, typeof(Image), typeof(PlayerHPBar));
        NewText("MaxHP", NewText("currentHPText", currentHP.transform).transform);

        GameObject actors = GameHost.Make("3D", null, typeof(AllActorsView), typeof(EffectView));
        var actorsView = actors.GetComponent<AllActorsView>();
        GameHost.Set(actorsView, "ActorPlane", plane);
        GameHost.Set(actorsView, "ActorMaterial", new Material());
        GameHost.Set(actorsView, "PlayerHPBar", currentHP.GetComponent<PlayerHPBar>());
        GameHost.Set(actorsView, "EnemyHPBarPrefab", bar);
        GameHost.Set(actorsView, "effectView", actors.GetComponent<EffectView>());

        // 戦闘開始の解析演出
        GameObject kaiseki = EngineLoop.CreatePrefab("Kaiseki");
        kaiseki.AddComponent<Canvas>();
        foreach (string name in new[] { "Panel", "解析開始", "解析2", "解析3" })
        {
            GameHost.Make(name, kaiseki.transform, typeof(RectTransform));
        }

        // タイムライン: 行の子1が技名、子2が使用者アイコン、子6が伏せ画像
        GameObject row = EngineLoop.CreatePrefab("Task");
        row.AddComponent<Canvas>();
        var taskView = row.AddComponent<TaskView>();
        string[] parts = { "Frame", "Text", "User", "Target", "Time", "Mark", "Secret" };
        for (int i = 0; i < parts.Length; i++)
        {
            GameHost.Make(parts[i], row.transform, i == 1 ? typeof(TextMeshProUGUI) : typeof(Image));
        }
        GameHost.Set(GameHost.Make("Timeline", ui, typeof(RectTransform), typeof(TimelineView)).GetComponent<TimelineView>(), "UITaskPrefab", taskView);

        GameObject fe = GameHost.Make("FE", ui, typeof(FEView));
        GameHost.Set(fe.GetComponent<FEView>(), "FEIcon", NewImage("Icon", fe.transform));
        GameHost.Set(fe.GetComponent<FEView>(), "timeText", NewText("Time", fe.transform));

        GameObject logText = EngineLoop.CreatePrefab("LogText");
        logText.AddComponent<TextMeshProUGUI>();
        GameHost.Set(GameHost.Make("Log", ui, typeof(LogView), typeof(RectTransform)).GetComponent<LogView>(), "logtextfield", logText);
        GameHost.Make("Damage", ui, typeof(DamageView), typeof(TextMeshProUGUI)).GetComponent<TMP_Text>().enabled = false;
        GameHost.Make("Heal", ui, typeof(HealView), typeof(TextMeshProUGUI)).GetComponent<TMP_Text>().enabled = false;

        // コマンド選択
        GameObject select = GameHost.Make("SelectAction", ui, typeof(Canvas), typeof(UISelectAction));
        GameObject waiting = EngineLoop.CreatePrefab("WaitingMagic");
        waiting.AddComponent<ParticleSystem>();
        GameHost.Set(select.GetComponent<UISelectAction>(), "waitingmagiceffect", waiting);
        Transform category = GameHost.Make("Category", select.transform, typeof(Canvas)).transform;
        foreach (string name in new[] { "攻撃", "魔法", "アイテム" })
        {
            // ButtonMarkは子1の画像を光らせる
            GameObject button = GameHost.Make(name, category, typeof(Button), typeof(ButtonMark));
            NewText("Text", button.transform, name);
            NewImage("Mark", button.transform).enabled = false;
        }
        Transform unmasked = GameHost.Make("Unmasked Panel", select.transform).transform;
        foreach (string name in new[] { "Attack", "Magic", "Item" })
        {
            Slot(name, unmasked);
        }
        GameHost.Make("Unmask", unmasked, typeof(RectTransform));
        GameObject sp = GameHost.Make("SP", select.transform, typeof(SPView), typeof(TextMeshProUGUI));
        sp.GetComponent<SPView>().SpUIText = sp.GetComponent<TMP_Text>();

        // 対象選択の矢印
        GameObject target = GameHost.Make("Target", ui, typeof(UISelectTarget));
        GameObject arrow = NewImage("Arrow", target.transform).gameObject;
        arrow.SetActive(false);
        GameHost.Set(target.GetComponent<UISelectTarget>(), "arrow", arrow);
        GameHost.Set(target.GetComponent<UISelectTarget>(), "arrowRect", arrow.GetComponent<RectTransform>());
        GameHost.Set(target.GetComponent<UISelectTarget>(), "actorsView", actorsView);

        GameObject q = GameHost.Make("Q", ui, typeof(QView));
        GameHost.Set(q.GetComponent<QView>(), "Q", NewImage("Overlay", q.transform));

        GameObject manager = GameHost.Make("BattleManager", null, typeof(BattleManager), typeof(SentoKaiseki));
        GameHost.Set(manager.GetComponent<SentoKaiseki>(), "kaisekiCanvas", kaiseki);
        GameHost.Set(manager.GetComponent<BattleManager>(), "setting", GameHost.Setting);
        GameHost.Set(manager.GetComponent<BattleManager>(), "targetView", target.GetComponent<UISelectTarget>());
    }

    /// <summary>A command slot canvas: six command buttons under Mask/GameObject/BackGround/Commands, next/back and EscBack.</summary>
    static void Slot(string name, Transform parent)
    {
        GameObject slot = GameHost.Make(name, parent, typeof(Canvas), typeof(UIActionSlot));
        Transform inner = GameHost.Make("GameObject", GameHost.Make("Mask", slot.transform).transform, typeof(RectTransform)).transform;
        Transform background = GameHost.Make("BackGround", inner).transform;
        GameObject commands = GameHost.Make("Commands", background, typeof(RectTransform), typeof(MoveCommand));
        var icons = new List<MagicTypeIcon>();
        foreach (MagicType t in Enum.GetValues(typeof(MagicType)))
        {
            icons.Add(new MagicTypeIcon { type = t, image = new Texture2D(32, 32) });
        }
        for (int i = 0; i < 6; i++)
        {
            GameObject button = GameHost.Make("Command" + i, commands.transform, typeof(Button), typeof(ActionButtonView), typeof(TextMeshProUGUI));
            var view = button.GetComponent<ActionButtonView>();
            NewText("text", GameHost.Make("Cost", button.transform).transform);
            GameObject help = GameHost.Make("Help", button.transform, typeof(RectTransform));
            NewText("text", help.transform);
            GameObject limit = GameHost.Make("Limit", button.transform);
            GameHost.Set(view, "SkillHelp", help);
            GameHost.Set(view, "limit", limit);
            GameHost.Set(view, "limitText", NewText("text", limit.transform));
            GameHost.Set(view, "magicTypeIcons", icons);
            GameHost.Set(view, "magicTypeIcon", NewImage("Type", button.transform));
        }
        var move = commands.GetComponent<MoveCommand>();
        GameHost.Set(move, "nextcommand", NewButton("Next", background, "▼"));
        GameHost.Set(move, "backcommand", NewButton("Back", background, "▲"));
        GameHost.Set(move, "Esccommand", NewButton("EscBack", inner, "戻る"));
    }

    static GameObject NewButton(string name, Transform parent, string label)
    {
        GameObject button = GameHost.Make(name, parent, typeof(Button));
        NewText("Text", button.transform, label);
        return button;
    }

    static TMP_Text NewText(string name, Transform parent, string text = "")
    {
        var tmp = GameHost.Make(name, parent, typeof(TextMeshProUGUI)).GetComponent<TMP_Text>();
        tmp.text = text;
        return tmp;
    }

    static Image NewImage(string name, Transform parent)
    {
        return GameHost.Make(name, parent, typeof(Image)).GetComponent<Image>();
    }
}
