// Tests of the status panel ("StatusSetting"): stats shown, a raise for its exp cost, a refused click.
using BattleSystem;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Drives the status panel with keys and button clicks, then checks the player's stats, remaining
/// exp and shown text after each raise or refused raise. The panel reads the player from the battle
/// setting, so changes made to player.status and player.exp before a key press or click take effect
/// in that action. A click that cannot be paid changes neither the stat nor exp, and the text keeps
/// the old value.
/// </summary>
public class StatusTests
{
    static Player StartPanel()
    {
        Play.Start("StatusSetting");
        Play.Frames(2);
        return (Player)GameHost.Setting.players.allMember[0];
    }

    static string Text(string path) => GameObject.Find("StatusSetting/" + path).GetComponent<TMP_Text>().text;

    static void Click(string stat) => GameObject.Find("StatusSetting/" + stat).GetComponent<Button>().onClick.Invoke();

    static void SetStats(ActorStatus s, int value) => s.Atk = s.Dfn = s.Matk = s.Mdfn = s.Hp = s.Sp = value;

    [Fact]
    public void PanelRaisesTheSelectedStatForItsCostAndEscapeCloses()
    {
        Player player = StartPanel();
        Assert.Equal($"{player.status.Atk}", Text("Atk/Text"));
        Assert.Equal("$100", Text("Exp"));
        // Six stats at 7 sum to 42, so a raise costs 10*10+1 = 101, and 104 exp leaves 3.
        SetStats(player.status, 7);
        player.exp = 104;

        // One step down from the first entry selects Matk.
        Play.Press(KeyCode.DownArrow);
        Play.Press(KeyCode.Return);
        Assert.Equal(8, player.status.Matk);
        Assert.Equal("8", Text("Matk/Text"));
        Assert.Equal("$3", Text("Exp"));

        // The next raise costs 43/4 = 10, squared plus one, so 101 again. 3 exp is too little, and
        // Matk stays 8.
        Play.Press(KeyCode.Return);
        Assert.Equal(8, player.status.Matk);
        Play.Press(KeyCode.Escape);
        Assert.Null(GameObject.Find("StatusSetting"));
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void CostIsQuarterStatSumSquaredPlusOneAndAnUnpaidClickDoesNothing()
    {
        Player player = StartPanel();
        // 和 60: (60/4)^2+1 = 226
        SetStats(player.status, 10);
        player.exp = 300;
        Click("HP");
        // 226 paid from 300 leaves 74.
        Assert.Equal((11, 74), (player.status.Hp, player.exp));

        // 和 61 も 15^2+1 = 226 で払えない
        Click("Atk");
        Assert.Equal((10, 74), (player.status.Atk, player.exp));
        Assert.Equal("10", Text("Atk/Text"));

        // 和 43: (43/4)^2+1 = 101
        SetStats(player.status, 7);
        player.status.Sp = 8;
        player.exp = 101;
        Click("Dfn");
        // 101 paid exactly leaves 0, so the cost may use up all exp.
        Assert.Equal((8, 0), (player.status.Dfn, player.exp));
        Assert.Empty(EngineLoop.Errors);
    }
}
