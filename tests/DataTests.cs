/*
 * Checks rules that need no scene. When no save exists, Util.Load builds a new game from the
 * ConfigData tables; after Util.Save, it reads back what was written. The file also covers number
 * display, percentages, rewards and skill removal. Table tests call Play.Reset and ConfigData.Init
 * first. Rule tests assign GameManager.data because GameManager reads and writes it.
 */
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// The rules that need no scene: save and load, numbers, rewards, skills.
/// </summary>
public class DataTests
{
    [Fact]
    public void LoadBuildsANewGameFromTheTablesThenReadsTheSave()
    {
        Play.Reset();
        ConfigData.Init();
        Assert.False(Util.CheckSave());

        PlayerData fresh = Util.Load("");
        Assert.Equal("测试", fresh.name);
        Assert.Equal("hupang", fresh.heros[0].id);
        // The reporter hero is the same object as the first hero, both when built and after
        // loading.
        Assert.Same(fresh.heros[0], fresh.currentReporterHero);
        Assert.Equal("srz1", fresh.enemies[0].id);
        Assert.Equal(60, fresh.enemies[0].relationshipValue);
        Assert.Equal(new[] { "tt", "nt", "ji", "gy", "ya", "zhu", "yang" }, fresh.buildings.ConvertAll(b => b.id));
        Assert.True(fresh.buildings.TrueForAll(b => b.isLock));
        Assert.Equal(5, fresh.buildings[0].rewardCoin);
        Assert.True(fresh.btns.system && !fresh.btns.build);

        GameManager.data = fresh;
        // Both values differ from the tables, so seeing them after the reload shows they came from
        // the file.
        fresh.attribute.food = 1234;
        fresh.heros[0].skill_1.Name = "改过";
        Util.Save();
        Assert.True(File.Exists(Play.SaveFile));

        PlayerData loaded = Util.Load("");
        Assert.NotSame(fresh, loaded);
        Assert.Equal(fresh.uid, loaded.uid);
        Assert.Equal(1234, loaded.attribute.food);
        Assert.Equal("改过", loaded.heros[0].skill_1.Name);
        Assert.Same(loaded.heros[0], loaded.currentReporterHero);
    }

    /// <summary>
    /// 123456 shows as 12.34万, so 12.3456 is cut rather than rounded up.
    /// </summary>
    [Theory]
    [InlineData(10000, "10000")]
    [InlineData(10001, "1.00万")]
    [InlineData(123456, "12.34万")]
    public void GetNumShowsWanAbove10000(int num, string shown)
    {
        Assert.Equal(shown, Util.GetNum(num));
    }

    [Fact]
    public void DealConfigTurnsPercentagesIntoAmountsOfThePlayersStock()
    {
        GameManager.data = new PlayerData { attribute = new AttributeData { population = 450, food = 1000, meat = 30 } };
        // Each field is a percentage of the stock: 10% of 450 is 45, −25% of 1000 is −250, and 50%
        // of 30 is 15. Fruit 7 is kept as given.
        AttributeData d = Util.DealConfig(new AttributeData { population = 10, food = -25, meat = 50, fruit = 7 });
        Assert.Equal(45, d.population);
        Assert.Equal(-250, d.food);
        Assert.Equal(15, d.meat);
        Assert.Equal(7, d.fruit);
    }

    [Fact]
    public void SetRewardAddsEachNumberAndGrantsTheHero()
    {
        Play.Reset();
        ConfigData.Init();
        GameManager.data = Util.Load("");
        AttributeData a = GameManager.data.attribute;
        int people = a.population, card = a.hireCard, fruit = a.fruit;

        // Police, health and luck are checked against fixed values, so they depend on a new game's
        // starting figures. The hero added is the table's own object.
        GameManager.SetReward(new RewardData { people = -50, xdl = 3, fruit = -7, food = 1, meat = 2, police = -4, health = -5, luck = 6, hireCard = -1, hero = "shitou" });

        Assert.Equal(people - 50, a.population);
        Assert.Equal(fruit - 7, a.fruit);
        Assert.Equal(card - 1, a.hireCard);
        Assert.Equal(96, a.police);
        Assert.Equal(75, a.health);
        Assert.Equal(76, a.luck);
        Assert.Same(ConfigData.GetHero("shitou"), GameManager.data.heros[1]);
    }

    [Fact]
    public void CancelSkillMovesTheSkillFromItsSlotToTheBag()
    {
        Play.Reset();
        ConfigData.Init();
        GameManager.data = Util.Load("");
        HeroData h = GameManager.data.heros[0];
        SkillData s = h.skill_1;

        // A wrong id or a wrong slot changes nothing.
        GameManager.CancelSkill("wrong", "hupang", 1);
        GameManager.CancelSkill(s.id, "hupang", 2);
        Assert.Same(s, h.skill_1);
        Assert.Empty(GameManager.data.skills);

        // The slot is left holding a skill with no id, and the bag gets the original object.
        GameManager.CancelSkill(s.id, "hupang", 1);
        Assert.Null(h.skill_1.id);
        Assert.False(s.isHeroEnter);
        Assert.Same(s, Assert.Single(GameManager.data.skills));
    }
}
