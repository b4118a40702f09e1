// The battle rules that the scenes rest on, through the game's own classes.
using System;
using System.Collections.Generic;
using System.Linq;
using BattleSystem;
using Action = BattleSystem.Action;
using Xunit;

/// <summary>
/// Checks battle rules directly on the game's classes: damage and element formulas, timeline order
/// and field effect slots, action slot limits, and status reset and clamping. It also covers which
/// team members are active, which stats damage uses, and how the enemy AI picks skills. No scene is
/// loaded except where a state needs the battle log view. The constructor reloads data for every
/// fact. Monster builds a throwaway enemy with 500 HP and all other stats at 10, and Attack makes a
/// fresh instance of a named attack, so no test shares an action object.
/// </summary>
public class RuleTests
{
    public RuleTests()
    {
        Run.Data();
    }

    static Enemy Monster(int comType, params string[] skills)
    {
        var data = new MonsterData { name = "テスト", size = 1, hp = 500, atk = 10, dfn = 10, matk = 10, mdfn = 10, comType = comType, items = new List<MonsterItem>(),
            skills = skills.Select(s => new MonsterSkill { customName = s, name = s }).ToList() };
        return new Enemy(data);
    }

    static Action Attack(string name)
    {
        return AttackList.getData(name).getInstance();
    }

    [Fact]
    public void DamageAndElement()
    {
        // calcDamage(100, 50, 5, 10) gives 26, and with 0 as the last argument the result is still
        // 1, not 0.
        Assert.Equal(26, Calc.calcDamage(100, 50, 5, 10));
        Assert.Equal(1, Calc.calcDamage(100, 50, 5, 0));
        Assert.Equal(1, Calc.calcElement(ElementType.Burn, ElementType.Burn));
        Assert.Equal(1.5, Calc.calcElement(ElementType.Flow, ElementType.Burn), 6);
        Assert.Equal(1 / 1.5, Calc.calcElement(ElementType.Burn, ElementType.Flow), 6);
        // 平等はどちら側でも等倍
        Assert.Equal(1, Calc.calcElement(ElementType.Byoudou, ElementType.Flow));
        Assert.Equal(1, Calc.calcElement(ElementType.Crystal, ElementType.Byoudou));
    }

    [Fact]
    public void TimelineSortsByTimeAndReturnsTheSortedIndex()
    {
        Enemy user = Monster(0, "瞬撃");
        var timeline = new Timeline();
        Task t5 = new Task(Attack("瞬撃"), user, null, null, null) { time = 5 };
        Task t9 = new Task(Attack("瞬撃"), user, null, null, null) { time = 9 };
        Task t7 = new Task(Attack("瞬撃"), user, null, null, null) { time = 7 };
        // AddTask returns where the task lands in a list kept in falling time order.
        Assert.Equal(0, timeline.AddTask(t5));
        Assert.Equal(0, timeline.AddTask(t9));
        // Time 9 went in front of 5, and 7 lands between them at index 1.
        Assert.Equal(1, timeline.AddTask(t7));
        Assert.Equal(new[] { t9, t7, t5 }, timeline.tasks);
        // A task counts as a field effect exactly when its index is in feIndex, so this holds
        // whatever slots were drawn.
        Assert.Equal(timeline.feIndex.Contains(1), timeline.IsFieldEffect(t7));
        // A task that was never added is not a field effect.
        Assert.False(timeline.IsFieldEffect(new Task(Attack("瞬撃"), user, null, null, null)));
    }

    [Fact]
    public void FieldEffectSlotsAreThreeDistinctIndexesShiftedByZeroOrOne()
    {
        var seen = new HashSet<int>();
        for (int i = 0; i < 200; i++)
        {
            List<int> slots = new Timeline().feIndex;
            // Every new Timeline draws three different slots between 0 and 6. Across 200 timelines
            // both ends must turn up.
            Assert.Equal(3, slots.Distinct().Count());
            Assert.All(slots, s => Assert.InRange(s, 0, 6));
            seen.UnionWith(slots);
        }
        Assert.Contains(0, seen);
        Assert.Contains(6, seen);
    }

    [Fact]
    public void ActionSlotKeepsItsLimitAndFindsTheCheapest()
    {
        var slot = new ActionSlot();
        // An empty slot has no cheapest cost and throws.
        Assert.Throws<ArgumentOutOfRangeException>(() => slot.GetMinSp());
        var actions = new[] { "一念誠意", "瞬撃", "Comb00", "一念誠意", "Comb00", "一念誠意" }.Select(Attack).ToList();
        // Six actions fit, duplicates included, and a seventh is refused.
        Assert.All(actions, a => Assert.True(slot.addAction(a)));
        Assert.False(slot.addAction(Attack("瞬撃")));
        Assert.Equal(1, slot.GetMinSp());
        // Removing the one 瞬撃 raises the cheapest cost from 1 to 2. Removing the same instance
        // again fails.
        Assert.True(slot.remAction(actions[1]));
        Assert.False(slot.remAction(actions[1]));
        Assert.Equal(2, slot.GetMinSp());
        // Five attacks remain and none of them is magic.
        Assert.Equal(5, slot.getList(ActionType.Attack).Count);
        Assert.Empty(slot.getList(ActionType.Magic));
        // Lowering the limit to 5 makes the slot full again.
        slot.SetLimit(5);
        Assert.False(slot.addAction(Attack("瞬撃")));
    }

    [Fact]
    public void BattleStatusIsResetFromStatusAndClamped()
    {
        var battle = new BattleStatus();
        battle.reset(new ActorStatus { Hp = 10, Sp = 50, Size = 2, Atk = 3 });
        // reset derives the battle values from the status: Hp 10 with Size 2 gives 16, Sp 50 gives
        // 12, and Atk 3 gives 8.
        Assert.Equal(16, battle.Hp);
        Assert.Equal(12, battle.Sp);
        Assert.Equal(8, battle.Atk);
        battle.Hp += 100;
        // Hp is capped at its reset value and Sp cannot go below 0; resetSp restores Sp to 12.
        Assert.Equal(16, battle.Hp);
        battle.Sp -= 100;
        Assert.Equal(0, battle.Sp);
        battle.resetSp();
        Assert.Equal(12, battle.Sp);
    }

    [Fact]
    public void OnlyMembersWithHpAreActive()
    {
        var team = new Team();
        Enemy dead = Monster(0, "瞬撃"), alive = Monster(0, "瞬撃");
        team.addMember(dead);
        team.addMember(alive);
        dead.battleStatus.Hp = 0;
        // A member whose battle Hp is 0 is left out of the active list and is not active itself.
        Assert.Equal(new Actor[] { alive }, team.GetActiveMember());
        Assert.False(dead.IsActive());
    }

    [Fact]
    public void DamageUsesTheStatsOfTheActionType()
    {
        Enemy user = Monster(0, "瞬撃"), target = Monster(0, "瞬撃");
        user.battleStatus.Sat = 0;
        user.battleStatus.Atk = 100;
        user.battleStatus.Matk = 40;
        target.battleStatus.Dfn = 50;
        target.battleStatus.Mdfn = 20;
        Action attack = Attack("瞬撃");
        // Any magic other than DoomsDaySub will do.
        Action magic = MagicList.GetMagic().First(m => m.className != "DoomsDaySub").getInstance();
        int hp = target.battleStatus.Hp;

        Damage hit = Run.Wait(target.Damage(new Task(attack, user, target, null, null), null));
        // An attack uses Atk 100 against Dfn 50 with the action's factor, and the hit is taken off
        // the target's Hp.
        Assert.Equal(Calc.calcDamage(100, 50, 1, attack.factor), hit.value);
        Assert.Equal(hp - hit.value, target.battleStatus.Hp);
        // Magic uses Matk 40 against Mdfn 20 instead.
        Assert.Equal(Calc.calcDamage(40, 20, 1, magic.factor), Run.Wait(target.Damage(new Task(magic, user, target, null, null), null)).value);
        // 渡した値は既定値より優先され、属性は行動の属性
        Task flow = new Task(attack, user, target, null, null) { element = ElementType.Flow };
        target.element = ElementType.Burn;
        // The passed Atk 200 replaces the user's 100. Flow against the target's Burn multiplies by
        // 1.5, and the result is truncated to int.
        Assert.Equal((int)(Calc.calcDamage(200, 50, 1, attack.factor) * 1.5), Run.Wait(target.Damage(flow, null, Atk: 200)).value);
    }

    [Fact]
    public void AStateOfTheTargetChangesTheDamageItTakes()
    {
        // The battle scene is started only so its Log view can be passed in the script arguments.
        Play.Start("BatteScene");
        var args = new SkillScriptArgs(null, UnityEngine.GameObject.Find("Log").GetComponent<BattleView.LogView>(), null, null, null, null);
        Enemy user = Monster(0, "瞬撃"), target = Monster(0, "瞬撃");
        user.battleStatus.Sat = 0;
        Task task = new Task(Attack("瞬撃"), user, target, null, null);
        int full = Run.Wait(target.Damage(task, args)).value;
        target.AddState(new State(user, StateList.getData("DualProtectState")));
        // The state halves the hit, compared by integer division of the unprotected value.
        Assert.Equal(full / 2, Run.Wait(target.Damage(task, args)).value);
    }

    /// <summary>
    /// Asks COM for an action draws times against an empty opposing team. Every pick must be one of
    /// the enemy's skills, and the result counts picks that cost 1.
    /// </summary>
    static int CheapestPicks(Enemy enemy, Team enemies, int draws)
    {
        var com = new COM();
        int cheapest = 0;
        for (int i = 0; i < draws; i++)
        {
            Action action = Run.Wait(com.SelectAction(enemy, new Team(), enemies)).action;
            Assert.Contains(action, enemy.skills.getList());
            if (action.cost == 1)
            {
                cheapest++;
            }
        }
        return cheapest;
    }

    [Fact]
    public void ComPicksOnlyAffordableSkills()
    {
        Enemy enemy = Monster(0, "瞬撃", "一念誠意");
        enemy.battleStatus.Sp = 2;
        var team = new Team();
        team.addMember(enemy);
        // With Sp 2 only the cost-1 skill is ever picked.
        Assert.Equal(30, CheapestPicks(enemy, team, 30));
    }

    [Fact]
    public void Pattern9FallsBackToUniformWithoutPartnerAndPrefersCheapWithOne()
    {
        // 相方(comType 4)がいなければ一様、いれば安い順に70%
        Enemy enemy = Monster(9, "瞬撃", "一念誠意");
        var team = new Team();
        team.addMember(enemy);
        // Without a partner, about half of the 600 picks are cheap. With a comType 4 partner the
        // range starts just above the first, so the two cases cannot overlap.
        Assert.InRange(CheapestPicks(enemy, team, 600), 220, 360);
        team.addMember(Monster(4, "瞬撃"));
        Assert.InRange(CheapestPicks(enemy, team, 600), 361, 500);
    }
}
