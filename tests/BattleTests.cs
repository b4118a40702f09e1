// Tests of the battle ("BatteScene"), played from the title screen with keys as a player does.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using BattleSystem;
using BattleView;
using CriWare;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using static UnityEngine.KeyCode;
using Action = BattleSystem.Action;

/// <summary>
/// Each test starts a battle through Battle, changes private state through GameHost reflection
/// helpers or the model objects, then plays frames and checks logs, views and the model; most end
/// by asserting that EngineLoop.Errors is empty.
/// </summary>
public class BattleTests
{
    /// <summary>
    /// Looked up by name on every access, so after a scene reload it gives the new scene's manager,
    /// not a stale one.
    /// </summary>
    static BattleManager Manager => GameObject.Find("BattleManager").GetComponent<BattleManager>();
    /// <summary>
    /// Read through reflection from BattleManager's private timeline field on the current Manager.
    /// </summary>
    static Timeline Timeline => (Timeline)GameHost.Field(typeof(BattleManager), "timeline").GetValue(Manager);
    /// <summary>
    /// The cast throws if the first member of the players team is not a Player.
    /// </summary>
    static Player Player => (Player)GameHost.Setting.players.allMember[0];
    static List<Actor> Enemies => GameHost.Setting.enemies.allMember;
    static GameObject Selected => EventSystem.current.currentSelectedGameObject;
    /// <summary>
    /// The tasks in the order the timeline rows show them, read from TimelineView's private prefabs
    /// list; comparing this with Timeline.tasks checks that the view follows the model.
    /// </summary>
    static List<Task> Rows => ((List<TaskView>)GameHost.Field(typeof(TimelineView), "prefabs").GetValue(Find<TimelineView>("UI/Timeline"))).Select(r => r.GetTask()).ToList();
    static bool InBattle => EngineLoop.ActiveSceneName == "BatteScene";
    /// <summary>
    /// Counts every such log line since the run began; the tests treat it as the number of turns
    /// that have started running.
    /// </summary>
    static int Turns => EngineLoop.Logs.Count(l => l == "時間が動き出す！");
    static T Find<T>(string path) => GameObject.Find(path).GetComponent<T>();
    static string Text(string path) => Find<TMP_Text>(path).text;
    static string Child(Component c, string path) => c.transform.Find(path).GetComponent<TMP_Text>().text;
    /// <summary>
    /// True for either the line a task logs when it runs or the line it logs when it is cancelled,
    /// so both count as the task having had its slot.
    /// </summary>
    static bool Ran(Task t, string line) => line == $"{t.user.name} の {t.action.name} ！" || line == $"{t.user.name}の{t.action.name}が相殺がされた！";

    /// <summary>
    /// Each key is pressed in turn with the same wait; an empty array presses nothing.
    /// </summary>
    static void Keys(int wait, params KeyCode[] keys) => Array.ForEach(keys, k => Play.Press(k, wait));

    /// <summary>Picks character c on the title screen, runs setup once the scene is loaded (before its Start;
    /// the enemies exist a frame later), then runs to the first command menu.</summary>
    static void Battle(int c = 0, System.Action setup = null)
    {
        Play.Start("Title");
        Play.Frames(2);
        // With c = 0 no arrow is sent, so the first character is picked.
        Keys(2, Enumerable.Repeat(RightArrow, c).ToArray());
        // The zero wait lets setup run straight after the press, before the battle scene's Start.
        Play.Press(Return, 0);
        setup?.Invoke();
        Menu();
    }

    /// <summary>Makes the actor hard to kill; sp sets its max SP.</summary>
    static void Sturdy(Actor a, int sp = 0)
    {
        // An HP of 3000 keeps the actor alive through several turns.
        a.status.Hp = 3000;
        // The value given is turned into the stored stat as (sp - 10) * 20, so Sturdy(a, 60)
        // stores 1000; sp 0 leaves the stat as it was.
        a.status.Sp = sp > 0 ? (sp - 10) * 20 : a.status.Sp;
        // The status changes reach the battle values only through reset, so it must come after
        // both assignments.
        a.battleStatus.reset(a.status);
    }

    /// <summary>A setup: the player, and a frame later the enemies, hard to kill.</summary>
    static void SturdyAll(int sp = 0)
    {
        Sturdy(Player, sp);
        Play.Frames(1);
        Enemies.ForEach(e => Sturdy(e));
    }

    /// <summary>The enemies' tasks become plain attacks after the player's, and no field effect fires.</summary>
    static void PlainEnemies()
    {
        // Tasks run in falling time order and a player's pick gets the player's current SP (zero
        // or more) as its time, so time -1 puts every enemy task after the player's.
        Timeline.tasks.ForEach(t => (t.time, t.action) = (-1, AttackList.getData("瞬撃").getInstance()));
        // An empty index list leaves no time at which the field effect can fire.
        Timeline.feIndex = new List<int>();
    }

    /// <summary>Runs until the command menu waits on 攻撃 or the battle is over.</summary>
    static void Menu() => Play.Until(() => !InBattle || Selected?.name == "攻撃");

    /// <summary>Opens category c (攻撃, 魔法, アイテム), goes down to command i, Return, and Return again for an enemy target.</summary>
    static Action Choose(int c, int i = 0)
    {
        // c DownArrows from 攻撃 reach the category; the longer wait after Return lets the command
        // list open before moving in it.
        Keys(2, Enumerable.Repeat(DownArrow, c).ToArray());
        Keys(35, Return);
        Keys(2, Enumerable.Repeat(DownArrow, i).ToArray());
        // The action is read from the highlighted button before the last Return, while that button
        // is still selected.
        Action a = Selected.GetComponent<ActionButtonView>().action;
        // An enemy target needs a second Return to confirm the target the arrow starts on.
        Keys(5, a.targetType == TargetType.Enemy ? new[] { Return, Return } : new[] { Return });
        return a;
    }

    /// <summary>Picks the dearest affordable of the first three attacks until the turn's input ends.</summary>
    static List<Task> Turn()
    {
        // Each pass enters one command, then waits until the battle ends, a turn starts running,
        // or the menu is back on 攻撃; the loop stops once the turn counter moves.
        for (int turns = Turns; InBattle && Turns == turns; Play.Until(() => !InBattle || Turns > turns || Selected?.name == "攻撃"))
        {
            List<Action> attacks = Player.skills.getList(ActionType.Attack).Take(3).ToList();
            // What the player can pay is SP less the pending cost penalty.
            int pay = Player.battleStatus.Sp - Player.battleStatus.costPenalty;
            // For example SP 12, penalty 2 and costs 3, 8, 15 give pay 10, so cost 8 at index 1 is
            // picked with one DownArrow.
            Choose(0, attacks.IndexOf(attacks.Where(a => a.cost <= pay).MaxBy(a => a.cost)));
        }
        // A copy, so later changes to the timeline's list do not change what the caller got.
        return Timeline.tasks.ToList();
    }

    [Fact]
    public void BattleStartsWithIntroBgmEnemyPlansAndTimeline()
    {
        Battle(0, () =>
        {
            // The two frames let the battle scene create the 解析開始 object, which must be gone by
            // the time the first menu waits.
            Play.Frames(2);
            Assert.NotNull(GameObject.Find("UI/Kaiseki(Clone)/解析開始"));
        });
        Assert.Null(GameObject.Find("UI/Kaiseki(Clone)/解析開始"));
        Assert.Equal("battle_riphals", Find<CriAtomSource>("BGM").cueName);
        // Enemy sizes add up to 5 however many enemies were made.
        Assert.Equal(5, Enemies.Sum(e => e.status.Size));
        List<Task> tasks = Timeline.tasks;
        // One log line with both " HP:" and " SP:" is expected for each planned task.
        Assert.Equal(tasks.Count, EngineLoop.Logs.Count(l => l.Contains(" HP:") && l.Contains(" SP:")));
        // Every enemy is left with less SP than its cheapest skill, so it planned tasks until it
        // could pay no more.
        Assert.All(Enemies, e => Assert.True(e.battleStatus.Sp < e.skills.GetMinSp()));
        // rows past the player's vision are hidden
        Transform rows = GameObject.Find("UI/Timeline").transform;
        Assert.Equal(tasks.Count, rows.childCount);
        // A row counts as shown when its second child's text is not empty.
        var shown = Enumerable.Range(0, rows.childCount).Select(rows.GetChild).Where(r => r.GetChild(1).GetComponent<TMP_Text>().text != "").ToList();
        // For example vision 4 with 6 tasks expects 4 shown rows; with 3 tasks, 3.
        Assert.Equal(Math.Min(Player.vision, tasks.Count), shown.Count);
        Assert.All(shown, r => Assert.False(r.GetChild(6).GetComponent<Image>().enabled));
        // feIndex is zero-based and the UI is one-based, so [0, 3] must show "1, 4".
        Assert.Equal(string.Join(", ", Timeline.feIndex.Select(i => i + 1)), Text("UI/FE/Time"));
        Assert.StartsWith(Player.battleStatus.Sp + "\n", Text("UI/SelectAction/SP"));
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void CommandMenusListCostsPreviewPageTargetAndSpendSp()
    {
        Battle(1);
        int rows = GameObject.Find("UI/Timeline").transform.childCount, sp = Player.battleStatus.Sp;
        // Holding Down for ten frames scrolls the timeline as well as moving the menu.
        Input.Hold(DownArrow, true);
        Play.Frames(10);
        Input.Hold(DownArrow, false);
        // The expected offset is (rows - 9) * 40 clamped to 0..80: 11 rows give 80, 10 give 40, 9
        // or fewer give 0.
        Assert.Equal(Math.Min(80, Math.Max(0, (rows - 9) * 40)), Find<TimelineView>("UI/Timeline").baseY);
        // The overlay is on only while Q is held and goes off the frame after release.
        Input.Hold(Q, true);
        Play.Frames(1);
        Assert.True(Find<Image>("UI/Q/Overlay").enabled);
        Input.Hold(Q, false);
        Play.Frames(1);
        Assert.False(Find<Image>("UI/Q/Overlay").enabled);

        // 魔法 (the held Down moved there): names, costs, help, types, grey when unaffordable, a preview row
        Keys(35, Return);
        var views = GameObject.Find("UI/SelectAction/Unmasked Panel/Magic").GetComponentsInChildren<ActionButtonView>();
        Assert.Equal(Player.skills.getList(ActionType.Magic), views.Select(v => v.action));
        // For each button: label, cost text, help text, type icon shown, and active exactly when
        // the SP at battle start covers the cost.
        Assert.All(views, v => Assert.Equal((v.action.name, v.action.cost.ToString(), v.action.help, true, sp >= v.action.cost),
            (v.GetComponent<TMP_Text>().text, Child(v, "Cost/text"), Child(v, "Help/text"), v.transform.Find("Type").GetComponent<Image>().enabled, v.active)));
        // Opening the category adds a preview row to the timeline.
        Assert.Equal(rows + 1, GameObject.Find("UI/Timeline").transform.childCount);
        Keys(35, Escape);
        Assert.Equal("攻撃", Selected.name);
        Keys(35, DownArrow, DownArrow, Return);
        Assert.All(GameObject.Find("UI/SelectAction/Unmasked Panel/Item").GetComponentsInChildren<ActionButtonView>(),
            v => Assert.Equal(((Item)v.action).limit.ToString(), Child(v, "Limit/text")));

        // 魔法: next page, back, pick the first and an enemy
        Keys(35, Escape, DownArrow, Return, DownArrow, DownArrow, DownArrow);
        Assert.Equal("Next", Selected.name);
        Keys(20, Return);
        // The second page starts at the fourth command, Command3.
        Assert.Equal("Command3", Selected.name);
        // Moving past the last command of the second page reaches the button that goes back, which
        // selects Command0.
        Keys(2, Enumerable.Repeat(DownArrow, views.Length - 3).ToArray());
        Keys(20, Return);
        Assert.Equal("Command0", Selected.name);
        Action a = Selected.GetComponent<ActionButtonView>().action;
        Keys(5, Return);
        // The target arrow exists only for an action aimed at an enemy.
        Assert.Equal(a.targetType == TargetType.Enemy, GameObject.Find("UI/Target/Arrow") != null);
        Actor target = null;
        if (a.targetType == TargetType.Enemy)
        {
            // D moves the target; the chosen enemy index is then read from UISelectTarget's
            // private field.
            Keys(5, D);
            target = Enemies[(int)GameHost.Field(typeof(UISelectTarget), "target").GetValue(Find<UISelectTarget>("UI/Target"))];
            Keys(5, Return);
        }
        Menu();
        Task mine = Timeline.tasks.Single(t => t.user == Player);
        // The player's task takes the SP before paying as its time, and SP falls by exactly the
        // cost.
        Assert.Equal((a, target, sp, sp - a.cost), (mine.action, mine.target, mine.time, Player.battleStatus.Sp));
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void TurnRunsTasksInTimeOrderAndShowsHp()
    {
        Battle(0, () => SturdyAll());
        List<Task> tasks = Turn();
        // The tasks are kept in falling time order.
        Assert.Equal(tasks.Select(t => t.time).OrderByDescending(t => t), tasks.Select(t => t.time));
        // from marks the start of the last turn run, so only that turn's lines are checked; j is
        // the search start in tasks.
        int from = EngineLoop.Logs.LastIndexOf("時間が動き出す！"), j = 0;
        Menu();
        Play.Frames(150);
        // the run or cancel lines follow the timeline
        foreach (string line in EngineLoop.Logs.Skip(from).Where(l => tasks.Any(t => Ran(t, l))))
        {
            // Searching from j means each run or cancel line must match a task at or after the one
            // the previous line matched; -1 + 1 = 0 marks no match.
            j = tasks.FindIndex(j, t => Ran(t, line)) + 1;
            Assert.True(j > 0, line);
        }
        var actors = Find<AllActorsView>("3D");
        // Each enemy's HP bar fill must equal Hp / MaxHp to three decimal places.
        Assert.All(Enemies, e => Assert.Equal((float)e.battleStatus.Hp / e.battleStatus.MaxHp, ((Component)actors.getActorView(e).hpBar).transform.Find("HP").GetComponent<Image>().fillAmount, 3));
        Assert.Equal(Player.battleStatus.Hp.ToString(), Text("UI/Player/Unmasked Panel/HPbar/CurrentHP/currentHPText"));
        // No effect object named CFX is left once the turn is over.
        Assert.DoesNotContain(EngineLoop.SceneObjects(), g => g.name.StartsWith("CFX"));
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void EverySkillItemFieldEffectAndStateRunsInBattle()
    {
        GameHost.Init();
        var fes = (List<FieldEffectData>)GameHost.Field(typeof(FieldEffectList), "List").GetValue(GameHost.Lists.OfType<FieldEffectList>().Single());
        // Every attack, magic and item; an entry leaves the list once the player's run line for it
        // has been logged.
        List<ActionData> left = AttackList.GetAttack().Concat<ActionData>(MagicList.GetMagic()).Concat(ItemList.GetItem()).ToList();
        var logs = new List<string>();
        // A state counts as made once any log holds "BattleSkill." followed by its name.
        IEnumerable<string> unmade() => StateList.getAllNames().Where(s => !logs.Contains("BattleSkill." + s));
        // One battle per pass until every action has run and every state has been made, failing
        // with what is left after 20 battles.
        for (int b = 0; left.Count > 0 || unmade().Any(); b++)
        {
            Assert.True(b < 20, string.Join(", ", left.Select(d => d.name).Concat(unmade())));
            // these make one state or another by their slot in the timeline
            left.AddRange(left.Count > 0 ? new MagicData[0] : MagicList.GetMagic().Where(d => new[] { "BET", "CALL", "JACKPOT", "RAISE" }.Contains(d.name)));
            // up to three of each kind (no paging), picked last first so a used-up item shifts none
            var kinds = new IEnumerable<ActionData>[] { left.OfType<AttackData>(), left.OfType<MagicData>(), left.OfType<ItemData>().DefaultIfEmpty(ItemList.getData("ポーション")) }
                .Select(k => k.Take(3).Select(d => d.getInstance()).ToList()).ToList();
            // b rotates the character over three and the field effect over the whole list.
            Battle(b % 3, () =>
            {
                SturdyAll(60);
                Player.skills.getList().Clear();
                Player.skills.getList().AddRange(kinds[0].Concat(kinds[1]));
                Player.items.getList().Clear();
                Player.items.getList().AddRange(kinds[2]);
                GameHost.Set(Manager, "FEdata", fes[b % fes.Count]);
            });
            // the player's picks take the slots from b % 5 on, in pick order; the enemies act around them
            Timeline.tasks.ForEach(t => t.time = -1);
            Timeline.tasks.Take(b % 5).ToList().ForEach(t => t.time = 99);
            int n = kinds.Sum(k => k.Count);
            for (int c = 0; c < 3; c++)
            {
                // Menu runs after each pick, waiting for the menu to come back before the next
                // one.
                for (int i = kinds[c].Count - 1; i >= 0; i--, Menu())
                {
                    // n counts down over all picks: with 7 picks the SP is 36, 35, ..., 31 and 0
                    // for the last, so the picks' times fall in pick order.
                    Player.battleStatus.Sp = --n == 0 ? 0 : 30 + n;
                    Choose(c, i);
                }
            }
            Play.Until(() => !InBattle || Turns == 1 && Selected?.name == "攻撃");
            Assert.Contains("フィールド効果発動！", EngineLoop.Logs);
            Assert.Empty(EngineLoop.Errors);
            logs.AddRange(EngineLoop.Logs);
            left.RemoveAll(d => logs.Contains($"{Player.name} の {d.name} ！"));
        }
    }

    [Fact]
    public void EnemiesPlanAffordableSkillsByTheirComPattern()
    {
        Battle();
        // Every planned enemy task uses one of its user's skills and costs no more than its time.
        Assert.All(Timeline.tasks, t => Assert.True(t.user.skills.getList().Contains(t.action) && t.action.cost <= t.time));
        // One monster for each comType value is sampled 200 times.
        foreach (MonsterData m in MonsterList._List.GroupBy(d => d.comType).Select(g => g.First()))
        {
            var enemy = new Enemy(m);
            var team = new Team();
            team.addMember(enemy);
            var picks = new List<Action>();
            for (int i = 0; i < 200; i++)
            {
                var run = new COM().SelectAction(enemy, GameHost.Setting.players, team);
                // SelectAction runs asynchronously, so frames are played with a limit of 3 until
                // it completes.
                Play.Until(() => run.GetAwaiter().IsCompleted, 3);
                (Action a, Actor target) = run.GetAwaiter().GetResult();
                Assert.True(target == null && a.cost <= enemy.battleStatus.Sp && enemy.skills.getList().Contains(a));
                picks.Add(a);
            }
            // The fraction of the 200 picks that meet f.
            double Share(Func<Action, bool> f) => picks.Count(f) / 200.0;
            // comType values outside 1 to 4 accept any mix.
            Assert.True(m.comType switch
            {
                1 => Share(a => a.type == ActionType.Magic) < 0.45,
                2 => Share(a => a.type == ActionType.Attack) < 0.45,
                3 or 4 => Share(a => a.cost == enemy.skills.GetMinSp()) > 0.55,
                _ => true,
            }, m.name);
        }
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void FullBattleEndsInWinOrLoseAndReturnsToTitle()
    {
        Battle();
        var bgm = Find<CriAtomSource>("BGM");
        // Kept in a local so the checks after the return to the title read the actor that fought.
        Player player = Player;
        for (int turn = 0; InBattle; turn++, Menu())
        {
            // At most 30 turns before the battle must be over.
            Assert.True(turn < 30);
            Turn();
        }
        bool win = EngineLoop.Logs.Contains("YOU WIN");
        // Exactly one of the win and lose lines must have been logged.
        Assert.NotEqual(win, EngineLoop.Logs.Contains("YOU LOSE"));
        // The player gains the enemies' BaseExp sum on a win and nothing on a loss.
        Assert.Equal((win ? "victory" : "gameover", win ? Enemies.Sum(e => ((Enemy)e).BaseExp) : 0), (bgm.cueName, player.exp));
        Assert.Equal("Title", EngineLoop.ActiveSceneName);
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void SameTimeTasksCancelAtTheirRate()
    {
        Battle(0, () => SturdyAll());
        // an enemy task at the time of the player's pick (SP 0)
        Task theirs = Timeline.tasks[0];
        // The enemy task's time and the player's SP are both 0, so the player's pick lands at the
        // same time.
        theirs.time = Player.battleStatus.Sp = 0;
        Choose(0);
        Task mine = Timeline.tasks.Single(t => t.user == Player);
        MethodInfo rate = typeof(BattleManager).GetMethod("GetSousaiRate", BindingFlags.NonPublic | BindingFlags.Instance);
        // For an enemy of size 2 the player's rate is 100 - 40 = 60; the enemy's own task has rate
        // 0.
        Assert.Equal(100 - 20 * theirs.user.battleStatus.Size, rate.Invoke(Manager, new object[] { Timeline, mine }));
        Assert.Equal(0, rate.Invoke(Manager, new object[] { Timeline, theirs }));
        Menu();
        Assert.Contains($"{theirs.user.name}の{theirs.action.name}が相殺がされた！", EngineLoop.Logs);
        // The player's task either goes through or is cancelled in turn.
        Assert.Contains(EngineLoop.Logs, l => l == $"{mine.action.name} が貫通した！" || l == $"{Player.name}の{mine.action.name}が相殺がされた！");
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void DeadTargetIsSwitchedToTheFirstLivingEnemy()
    {
        // Battles are restarted, at most ten times in all, until there are at least two enemies,
        // so a living enemy remains after the target dies.
        for (int i = 0; i == 0 || Enemies.Count < 2 && i < 10; i++)
        {
            Battle(0, () => SturdyAll());
        }
        // With every enemy task at -1 and the pick at SP 0, the player's task is first in the
        // timeline.
        Timeline.tasks.ForEach(t => t.time = -1);
        Player.battleStatus.Sp = 0;
        Choose(0);
        Task mine = Timeline.tasks[0];
        Actor dead = mine.target;
        // The target dies before the task runs, so the task must switch to the first enemy still
        // active.
        dead.battleStatus.Hp = 0;
        Actor first = Enemies.First(e => e.IsActive());
        Menu();
        Assert.Same(first, mine.target);
        Assert.Contains(dead.name + "はもう死んでいる！", EngineLoop.Logs);
        Assert.Contains($"対象が{first.name}に変更された！", EngineLoop.Logs);
        Assert.True(Find<AllActorsView>("3D").getActorView(dead).plane == null);
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void ItemGoesAtZeroUsesItsShortSlotHasNoNextAndGomenneDanceCostsThreeForKomakusa()
    {
        Battle(2);
        // Only four items are kept, so using one up leaves fewer than four in the slot.
        Player.items.getList().RemoveRange(4, Player.items.getList().Count - 4);
        Action item = Player.items.getList()[0];
        ((Item)item).limit = 1;
        Choose(2);
        Menu();
        Assert.Contains("残り0回", EngineLoop.Logs);
        Assert.DoesNotContain(item, Player.items.getList());
        // 4つ未満になったスロットに▼は出ない
        Keys(35, DownArrow, DownArrow, Return);
        Assert.Null(GameObject.Find("UI/SelectAction/Unmasked Panel/Item/Mask/GameObject/BackGround/Next"));
        Keys(35, Escape);
        int sp = Player.battleStatus.Sp, penalty = Player.battleStatus.costPenalty;
        // For character 2 this attack takes 3 SP plus the pending penalty, whatever cost it lists.
        Action dance = Choose(0, Player.skills.getList(ActionType.Attack).FindIndex(a => a.name == "ごめんねダンス"));
        Play.Until(() => Player.battleStatus.Sp != sp);
        Assert.Equal(sp - 3 - penalty, Player.battleStatus.Sp);
        Assert.NotEqual(3, dance.cost);
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void PendingPenaltyEndsInputAndMagmaBurnsTheUserOfAnAllEnemiesAttack()
    {
        Action nagi = null;
        Battle(0, () =>
        {
            // Put first so Choose(0) picks it.
            Player.skills.getList().Insert(0, nagi = AttackList.getData("薙ぎ払い").getInstance());
            SturdyAll();
        });
        Timeline.tasks.ForEach(t => t.time = -1);
        Timeline.fe = new FieldEffect(FieldEffectList.getData("マグマ"));
        // The field effect can fire at any of the times 0 to 98.
        Timeline.feIndex = Enumerable.Range(0, 99).ToList();
        int minSp = Player.skills.GetMinSp();
        // Paying the cost leaves exactly the cheapest skill's cost, with no penalty pending yet.
        Player.battleStatus.Sp = nagi.cost + minSp;
        Player.battleStatus.costPenalty = 0;
        Choose(0);
        // 残りSPが最安値でもペナルティ分が足りなければ入力は終わる
        Play.Until(() => Turns > 0);
        Assert.Equal((minSp, 1), (Player.battleStatus.Sp, Player.battleStatus.costPenalty));
        // The magma field gives the player Burn after its all-enemies attack, and the turn end
        // removes it.
        Play.Until(() => Player.element == ElementType.Burn);
        Menu();
        Assert.Equal(ElementType.Nomal, Player.element);
        Assert.Contains(Player.name + "の属性付与が解除された。", EngineLoop.Logs);
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void WinLoseAndFiveChuStatesEndTheBattleAndReturnToTitle()
    {
        foreach (string end in new[] { "YOU WIN", "YOU LOSE", "おどってないよるをしらない！WIN！" })
        {
            Battle(0, () => Sturdy(Player));
            var (bgm, player) = (Find<CriAtomSource>("BGM"), Player);
            // YOU WIN kills every enemy, YOU LOSE kills the player, and the third case adds five
            // ChuState states instead.
            Enemies.ForEach(e => e.battleStatus.Hp = end == "YOU WIN" ? 0 : e.battleStatus.Hp);
            player.battleStatus.Hp = end == "YOU LOSE" ? 0 : player.battleStatus.Hp;
            for (int i = 0; i < 5 && end[0] == 'お'; i++)
            {
                player.AddState(new State(player, StateList.getData("ChuState")));
            }
            player.battleStatus.Sp = 0;
            Choose(0);
            Play.Until(() => EngineLoop.Logs.Contains(end));
            Play.Until(() => EngineLoop.ActiveSceneName == "Title");
            // Each ending comes in the first turn; only the win and loss change the BGM cue.
            Assert.Equal((end == "YOU WIN" ? "victory" : end == "YOU LOSE" ? "gameover" : "battle_riphals", 1), (bgm.cueName, Turns));
            Assert.Equal("Title", EngineLoop.ActiveSceneName);
            Assert.Equal(end == "YOU WIN" ? Enemies.Sum(e => ((Enemy)e).BaseExp) : 0, player.exp);
            Assert.Empty(EngineLoop.Errors);
        }
    }

    [Fact]
    public void PowderBuffAndSutemiRecoilAreUndoneAtTurnEnd()
    {
        Battle(0, () =>
        {
            SturdyAll();
            Player.battleStatus.states.Clear();
            // The first item and the first skill are replaced so Choose(2) and the index lookup
            // reach them.
            Player.items.getList()[0] = ItemList.getData("ブレイブパウダー").getInstance();
            Player.skills.getList()[0] = AttackList.getData("捨て身").getInstance();
        });
        // The values before the powder, which every turn end must restore.
        var (atk, dfn) = (Player.battleStatus.Atk, Player.battleStatus.Dfn);
        PlainEnemies();
        Player.battleStatus.Sp = 3;
        Choose(2);
        Menu();
        Choose(0, Player.skills.getList(ActionType.Attack).FindIndex(a => a.name == "捨て身"));
        Menu();
        // 行動のたびに上がった分をターン終了でまとめて戻す
        Assert.True(EngineLoop.Logs.Count(l => l.Contains("攻撃力が20%アップ")) > 2);
        Assert.Equal((atk, dfn), (Player.battleStatus.Atk, Player.battleStatus.Dfn));
        // A second turn with the same plain enemies checks that nothing is left to restore.
        PlainEnemies();
        Player.battleStatus.Sp = 0;
        Choose(0);
        Menu();
        Assert.Equal((atk, dfn), (Player.battleStatus.Atk, Player.battleStatus.Dfn));
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void DoomsDayTurnsTheUsersNextTaskIntoBurnDamageOfPowerTen()
    {
        Battle(0, () =>
        {
            SturdyAll(60);
            Player.battleStatus.states.Clear();
            Player.skills.getList()[0] = MagicList.getData("DOOMSDAY").getInstance();
            Player.skills.getList()[1] = AttackList.getData("瞬撃").getInstance();
        });
        PlainEnemies();
        // Sat 0 and 30 SP set the conditions for casting DOOMSDAY.
        Player.battleStatus.Sat = 0;
        Player.battleStatus.Sp = 30;
        Choose(1, Player.skills.getList(ActionType.Magic).FindIndex(a => a.name == "DOOMSDAY"));
        Menu();
        // One SP over the penalty for the next pick.
        Player.battleStatus.Sp = 1 + Player.battleStatus.costPenalty;
        Choose(0, Player.skills.getList(ActionType.Attack).FindIndex(a => a.name == "瞬撃"));
        Task next = Timeline.tasks.Last(t => t.user == Player);
        // The damage line is checked against a Crystal target.
        next.target.element = ElementType.Crystal;
        var damage = Find<TMP_Text>("UI/Damage");
        Play.Until(() => damage.enabled);
        Assert.Equal("DoomsDaySub", next.action.name);
        // The expected damage uses power 10 and the factor 1.5, truncated to an int as the damage
        // text shows.
        Assert.Equal((int)(Calc.calcDamage(Player.battleStatus.Matk, next.target.battleStatus.Mdfn, Player.status.Size, 10) * 1.5), int.Parse(damage.text));
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void HumanismHitsWhenTheCasterSpentNoLessThanTheEnemiesAfterIt()
    {
        Battle(0, () =>
        {
            SturdyAll();
            Player.skills.getList()[0] = MagicList.getData("ヒューマニズム").getInstance();
        });
        PlainEnemies();
        // 後に動く敵の行動は1つで、その時間と敵のSPが等しい
        Task last = Timeline.tasks.Last();
        // Every enemy task runs at 90 before the player's except the last, at 1 after it.
        Timeline.tasks.ForEach(t => t.time = t == last ? 1 : 90);
        last.user.battleStatus.Sp = 1;
        // The player's task takes time 3, ahead of the enemy task at 1.
        Player.battleStatus.Sp = 3;
        Choose(1, Player.skills.getList(ActionType.Magic).FindIndex(a => a.name == "ヒューマニズム"));
        Actor target = Timeline.tasks.Single(t => t.user == Player).target;
        Menu();
        Assert.Contains("人間性を胸に魔法を放つ！", EngineLoop.Logs);
        Assert.True(target.battleStatus.Hp < target.battleStatus.MaxHp);
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void PinakaYasakaniAndGungnirMoveTheirTaskAndRowUpAndTradeTimes()
    {
        foreach (string name in new[] { "ピナーカ", "ヤサカニ", "グングニル" })
        {
            Battle(0, () =>
            {
                SturdyAll();
                Player.skills.getList()[0] = MagicList.getData(name).getInstance();
            });
            PlainEnemies();
            for (int k = 0; k < Timeline.tasks.Count; k++)
            {
                // Times 90, 89, 88 and so on put every enemy task before the player's pick.
                Timeline.tasks[k].time = 90 - k;
            }
            // Exactly enough SP to pay the magic and any penalty.
            Player.battleStatus.Sp = Player.skills.getList()[0].cost + Player.battleStatus.costPenalty;
            Choose(1, Player.skills.getList(ActionType.Magic).FindIndex(a => a.name == name));
            Task mine = Timeline.tasks.Last();
            Play.Until(() => EngineLoop.Logs.Any(l => l.StartsWith("先手必勝！")));
            // After 先手必勝！ the player's task sits second to last, time order still holds and the
            // rows match.
            Assert.Same(mine, Timeline.tasks[^2]);
            Assert.Equal(Timeline.tasks.Select(t => t.time).OrderByDescending(t => t), Timeline.tasks.Select(t => t.time));
            Assert.Equal(Timeline.tasks, Rows);
            Menu();
            Assert.Empty(EngineLoop.Errors);
        }
        // 離れた行の入れ替え（後ろの行を先に渡す）
        List<Task> before = Rows;
        // Rows 3 and 1 are swapped, the later row given first.
        var swap = Find<TimelineView>("UI/Timeline").ReplaceAsync(before[3], before[1]);
        Play.Until(() => swap.GetAwaiter().IsCompleted);
        (before[1], before[3]) = (before[3], before[1]);
        Assert.Equal(before, Rows);
    }

    [Fact]
    public void LogLinesStayUnlessReturnIsHeld()
    {
        Battle();
        var log = Find<LogView>("UI/Log");
        // A line shown stays for more than 60 frames and is gone by 70.
        var shown = log.Show("一行目");
        Play.Frames(60);
        Assert.False(shown.GetAwaiter().IsCompleted);
        Play.Frames(10);
        Assert.True(shown.GetAwaiter().IsCompleted);
        Input.Hold(Return, true);
        Play.Frames(1);
        // While Return is held a new line completes within the frame.
        Assert.True(log.Show("二行目").GetAwaiter().IsCompleted);
        Input.Hold(Return, false);
    }

    [Fact]
    public void AGreyedSecondPageCommandSlidesTheMenuBackWithTheFirstPageUsable()
    {
        Battle(1);
        Transform commands = GameObject.Find("UI/SelectAction/Unmasked Panel/Magic/Mask/GameObject/BackGround/Commands").transform;
        Button Command(int i) => commands.GetChild(i).GetComponent<Button>();
        // 払えないコマンド（SetOptions が灰色にしたもの）
        Command(3).GetComponent<ActionButtonView>().active = false;
        // Down moves to 魔法, Return opens it, and three Downs reach Next.
        Keys(35, DownArrow, Return, DownArrow, DownArrow, DownArrow);
        Keys(20, Return);
        Assert.Equal("Command3", Selected.name);
        // Return on the greyed command slides the menu back to the first page.
        Keys(20, Return);
        Assert.Equal((true, false), (Command(0).interactable, Command(3).interactable));
        Assert.NotNull(GameObject.Find("UI/SelectAction/Unmasked Panel/Magic/Mask/GameObject/BackGround/Next"));
        Assert.Empty(EngineLoop.Errors);
    }
}
