// data/ and the code that reads it: scripts of the right kind, every looked-up name, every link.
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using BattleSystem;
using UnityEngine;
using Xunit;

/// <summary>
/// Checks that the loaded game data hangs together. Every record in each list must carry a script
/// of the matching base type, and every name that the source passes as a string literal to a list's
/// getData must exist. Monster and item era links must match their flags, lookups of missing names
/// must be refused, and the test battle must have the expected shape. xUnit makes a new instance
/// for each fact, so the constructor's call to Run.Data reloads data before every test.
/// </summary>
public class DataTests
{
    public DataTests()
    {
        Run.Data();
    }

    [Fact]
    public void EveryRecordResolvesAScriptOfItsKind()
    {
        Assert.All(AttackList.GetAttack(), d => Assert.IsAssignableFrom<AttackScript>(d.script));
        Assert.All(MagicList.GetMagic(), d => Assert.IsAssignableFrom<MagicScript>(d.script));
        Assert.All(SubMagicList.GetSubMagic(), d => Assert.IsAssignableFrom<SubMagicScript>(d.script));
        Assert.All(ItemList.GetItem(), d => Assert.IsAssignableFrom<ItemScript>(d.script));
        Assert.All(StateList.getAllNames(), n => Assert.NotNull(StateList.getData(n).script));
        // The records come through GameHost.Field from the List field of the one FieldEffectList
        // held in GameHost.Lists, and Single throws if there are none or several. Each record is
        // then looked up again by name, so getData itself is exercised.
        var fieldEffects = (System.Collections.Generic.List<FieldEffectData>)GameHost.Field(typeof(FieldEffectList), "List").GetValue(GameHost.Lists.OfType<FieldEffectList>().Single());
        Assert.All(fieldEffects, d => Assert.NotNull(FieldEffectList.getData(d.name).script));
        Assert.All(PlayerList._List, p => Assert.NotNull(p.tokusei.script));
    }

    [Fact]
    public void EveryNameTheCodeLooksUpExists()
    {
        // The path goes four levels up from AppContext.BaseDirectory, so the test output folder
        // must sit four levels below the folder that holds src.
        string src = Path.GetFullPath(Path.Combine(AppContext.BaseDirectory, "../../../../src"));
        string code = string.Join("\n", Directory.GetFiles(src, "*.cs", SearchOption.AllDirectories).Select(File.ReadAllText));
        // Group 1 is the list class name ending in List and group 2 the quoted name. For example,
        // StateList.getData("DualProtectState") gives StateList and DualProtectState. Only literal
        // names are caught, so names built at run time go unchecked.
        var lookups = Regex.Matches(code, @"(\w+List)\.getData\(""([^""]+)""\)");
        // Guards against a wrong path or pattern that matches nothing, which would let the loop
        // below pass without checking anything.
        Assert.NotEmpty(lookups);
        foreach (Match m in lookups)
        {
            // The bare name from the source is used as the full type name, so each matched list
            // class must be declared outside any namespace in the assembly that defines
            // BattleSetting.
            Type list = typeof(BattleSetting).Assembly.GetType(m.Groups[1].Value);
            // getData is invoked as a static method with the literal name. A missing name throws,
            // as LookupsOfMissingRecordsFail shows, and reflection wraps that in a
            // TargetInvocationException, which fails the test.
            Assert.NotNull(list.GetMethod("getData").Invoke(null, new object[] { m.Groups[2].Value }));
        }
        Assert.Contains("ごめんねダンス", AttackList.getAllNames());
        Assert.Contains("一念誠意", AttackList.getAllNames());
        Assert.All(EffectList.getAllNames(), n => Assert.True(EffectList.getData(n).main.duration > 0));
    }

    [Fact]
    public void EveryFutureAndPastLinkResolves()
    {
        foreach (MonsterData m in MonsterList._List)
        {
            Assert.Equal(m.hasFuture, m.GetFuture() != null);
            Assert.Equal(m.hasPast, m.GetPast() != null);
            Assert.All(m.skills, s => Assert.NotNull(s.data));
            Assert.All(m.items, i => Assert.NotNull(i.data));
        }
        // Every present-era enemy must have both a future and a past form, and every present-era
        // item both links.
        Assert.All(MonsterList.GetEnemy(Period.Present), m => Assert.True(m.hasFuture && m.hasPast));
        foreach (ItemData item in ItemList.GetItem(Period.Present))
        {
            Assert.NotNull(item.GetFuture());
            Assert.NotNull(item.GetPast());
        }
    }

    [Fact]
    public void LookupsOfMissingRecordsFail()
    {
        Assert.Throws<Exception>(() => AttackList.getData("無い"));
        Assert.Throws<Exception>(() => MagicList.getData("無い"));
        Assert.Throws<Exception>(() => ItemList.getData("無い"));
        Assert.Throws<Exception>(() => StateList.getData("無い"));
        Assert.Throws<Exception>(() => EffectList.getData("無い"));
        // An era value outside the defined ones gives an empty list rather than an exception.
        Assert.Empty(MonsterList.GetEnemy((Period)9));
    }

    [Fact]
    public void TestBattleHasAPlayerFiveSizesOfEnemiesAndAFieldEffect()
    {
        BattleSetting setting = ScriptableObject.CreateInstance<BattleSetting>();
        setting.test();
        Assert.Single(setting.players.allMember);
        Assert.Equal(6, setting.players.allMember[0].skills.getList().Count);
        Assert.Equal(6, setting.players.allMember[0].items.getList().Count);
        // The enemy count is free, as long as the sizes of the enemies add up to 5.
        Assert.Equal(5, setting.enemies.allMember.Sum(e => e.status.Size));
        Assert.NotNull(setting.FEdata);
    }
}
