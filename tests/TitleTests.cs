// Tests of the character select screen ("Title").
using System.Linq;
using TMPro;
using UnityEngine;
using Xunit;

/// <summary>
/// Plays the character select screen with keys. The first player is marked from the first frame,
/// and the name and type text follow the selection. Right and D step forward once per press even
/// when held, A steps back, and neither end lets the selection move past it. Return starts the
/// battle scene with the chosen player as the only member.
/// </summary>
public class TitleTests
{
    static string Text(string name) => GameObject.Find(name).GetComponent<TMP_Text>().text;

    [Fact]
    public void SelectShowsPlayersMovesOneStepAndStartsBattle()
    {
        Play.Start("Title");
        // 最初のフレームから一人目が選ばれて見える
        Assert.True(GameObject.Find("player").transform.GetChild(0).Find("Select").GetComponent<UnityEngine.UI.Image>().enabled);
        Play.Frames(2);
        string[] names = PlayerList._List.Select(p => p.name).ToArray();
        Assert.Equal(names.Length, GameObject.Find("player").transform.childCount);
        Assert.Equal((names[0], "格闘タイプ"), (Text("name"), Text("type")));

        // Left at the first player does not move.
        Play.Press(KeyCode.LeftArrow);
        Assert.Equal(names[0], Text("name"));
        Play.Press(KeyCode.RightArrow);
        Assert.Equal((names[1], "魔法タイプ"), (Text("name"), Text("type")));
        // 押しっぱなしでも一歩だけ
        Input.Hold(KeyCode.D, true);
        Play.Frames(5);
        Input.Hold(KeyCode.D, false);
        // Holding D for five frames moves one step, from the second player to the third.
        Assert.Equal(names[2], Text("name"));
        Play.Press(KeyCode.RightArrow);
        // Right does not move past the third player.
        Assert.Equal(names[2], Text("name"));
        Play.Press(KeyCode.A);
        Assert.Equal(names[1], Text("name"));

        Play.Press(KeyCode.Return);
        Assert.Equal("BatteScene", EngineLoop.ActiveSceneName);
        Assert.Equal(names[1], GameHost.Setting.players.allMember.Single().name);
        Assert.Empty(EngineLoop.Errors);
    }
}
