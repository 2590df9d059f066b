/*
 * Tests drive the main page's panels through the Play helper. Each test starts from Ready, which
 * gives a fresh game with the opening pops closed and every main-page button switched on. The
 * tests then click objects by name, read their text components, and check the screen text, the
 * game data and the save file. Host.Dump returns the whole screen as text, which the tests search
 * with a regex or a substring. The game keeps static state, so every test depends on the reset
 * that Ready performs.
 */
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

/// <summary>
/// The panels opened from the main page: what they show, recruiting, unlearning, searching.
/// </summary>
public class PanelTests
{
    [Fact]
    public void BuildingPanelShowsEachBuildingsNameLevelAndLock()
    {
        Ready();
        Play.Click("buildingBtn");

        string screen = Host.Dump();
        // Each building row prints as "item(Clone): name Lv1 ", so seven matches mean seven rows,
        // all at level 1.
        Assert.Equal(7, Regex.Matches(screen, @"item\(Clone\): \S+ Lv1 ").Count);
        Assert.Contains("item(Clone): 图腾 Lv1 部落的图腾，每周带来少许金币 (已解锁)", screen);
        Assert.Contains("item(Clone): 养羊场 Lv1 养羊，每周产出肉 (未解锁)", screen);
    }

    [Fact]
    public void TribeListOpensTheDetailAndItsAttackOpensThePreBattlePane()
    {
        Ready();
        Play.Click("enemiesBtn");
        Assert.Equal("60", Play.Text("num"));

        Play.Click("btn");
        Assert.Equal("石人寨", Play.Text("nameTxt"));
        Assert.Equal("关系:60", Play.Text("relationship"));

        Play.Click("attackBtn");
        // Assert.Same checks identity, so the pane must hold the first enemy object itself, not an
        // equal copy.
        Assert.Same(GameManager.data.enemies[0], PreBattlePane.Instance.eData);
        Assert.Equal("300人", Play.Text("eDot1_2"));
    }

    [Fact]
    public void HeroListOpensTheHeroDetail()
    {
        Ready();
        Play.Click("soilderBtn");
        Assert.Equal("300人", Play.Text("num"));

        Play.Click("btn");
        Assert.Equal("胡胖", Play.Text("nameTxt"));
        Assert.Equal("兵力:300/1000", Play.Text("hpTxt"));
        Assert.Equal("攻击:60", Play.Text("atkTxt"));
        Assert.Equal("重拳", Play.Text("skillTxt1"));
        Assert.Equal("未解锁", Play.Text("skillTxt2"));
    }

    [Fact]
    public void SystemTogglesSwitchAndSaveMusicAndSound()
    {
        Ready();
        Play.Click("systemBtn");

        Play.Click("bgmTgl");
        Play.Click("efmTgl");
        Assert.False(AudioManager.Instance.bgm.isPlaying);
        // The save is read back from disk, which shows that each toggle is saved as soon as it is
        // clicked.
        PlayerData saved = Util.Load("");
        Assert.False(saved.bgm);
        Assert.False(saved.efm);

        Play.Click("bgmTgl");
        Assert.True(GameManager.data.bgm);
        Assert.True(AudioManager.Instance.bgm.isPlaying);
    }

    [Fact]
    public void RecruitRefusesEachShortageThenCostsResourcesAndAddsTroops()
    {
        Ready();
        AttributeData a = GameManager.data.attribute;
        Play.Click("soilderBtn");
        Play.Click("btn");
        Play.Click("recruitBtn");
        // The hero starts at 300 troops and the slider is set to 400, so the expected text shows a
        // recruit of 100.
        Host.Slide("slider", 400);
        Assert.Equal("本次征兵:100\n消耗100肉、100金币、1000粮食", Play.Text("content"));

        // The checks run in a fixed order: population, then meat, food and coins. Each shortage is
        // fixed before the next one is tested, so only one refusal applies at a time.
        Assert.Equal("当前居民小于1000人，无法征兵", Refusal());
        a.population = 1099;
        // Recruiting 100 from 1099 would leave 999, which is below 1000, so the most allowed is
        // 1099 - 1000 = 99.
        Assert.Equal("征兵后居民小于1000人，无法征兵，最多只能征【99】人", Refusal());
        a.population = 1100;
        a.meat = 99;
        Assert.Equal("肉不够(99)", Refusal());
        a.meat = 100;
        a.food = 999;
        Assert.Equal("粮食不够(999)", Refusal());
        a.food = 1000;
        // The coin refusal comes from the fruit field.
        a.fruit = 99;
        Assert.Equal("金币不够(99)", Refusal());
        a.fruit = 100;

        Play.Click("sureBtn");
        Assert.False(Play.Shown("GetSoilderPanel(Clone)"));
        // Recruiting 100 takes the population from 1100 to 1000, meat from 100 to 0, fruit from
        // 100 to 0 and food from 1000 to 0.
        Assert.Equal(new[] { 1000, 0, 0, 0 }, new[] { a.population, a.meat, a.fruit, a.food });
        Assert.Equal(400, GameManager.data.heros[0].hp);
        Assert.Equal("兵力:400/1000", Play.Text("hpTxt"));
    }

    [Fact]
    public void UnlearningMovesTheSkillFromTheHeroToTheBag()
    {
        Ready();
        Play.Click("soilderBtn");
        Play.Click("btn");
        Play.Click("skillBtn1");
        Assert.Equal("重拳", Play.Text("nameTxt"));
        Assert.Equal("伤害(恢复)效果系数:60", Play.Text("dmgIndex"));
        Assert.Equal("触发概率:20 % ", Play.Text("gailv"));

        Play.Click("down");
        Assert.False(Play.Shown("BagDetail(Clone)"));
        // Unlearning clears the skill id, and the slot text becomes "无".
        Assert.Null(GameManager.data.heros[0].skill_1.id);
        Assert.Equal("无", Play.Text("skillTxt1"));

        Play.Click("skillBtn1");
        // The detail for an empty slot has no down button and shows no damage.
        Assert.False(Play.Shown("down"));
        Assert.Equal("伤害(恢复)效果系数:无伤害", Play.Text("dmgIndex"));

        Play.Click("bagBtn");
        Assert.Equal("重拳", Play.Text("nameTxt"));
    }

    [Fact]
    public void SearchNeedsAHireCardThenTheHeroJoinsAfterTheWait()
    {
        Ready();
        AttributeData a = GameManager.data.attribute;
        a.hireCard = 0;
        Play.Click("searchBtn");
        Assert.Equal("小丫", Play.Text("nameTxt"));

        Play.Click("btn");
        Assert.Equal("没有部落令牌了，无法招募", Play.Text("contentTxt"));
        Assert.False(Play.Shown("WaitingPanel(Clone)"));
        Play.Click("okBtn");

        a.hireCard = 1;
        Play.Click("btn");
        Assert.Equal(0, a.hireCard);
        Assert.Equal("正在寻找小丫...", Play.Text("contentTxt"));
        // This lets the waiting pop run out before the hero is checked.
        Host.Run(3);

        Assert.False(Play.Shown("WaitingPanel(Clone)"));
        Assert.Contains(GameManager.data.heros, h => h.id == "xiaoya");
        Assert.Equal("小丫", Play.Text("nmTxt"));
        string screen = Host.Dump();
        // The new hero appears under nmTxt, while the nameTxt rows still show the other hero and
        // not her.
        Assert.Contains("nameTxt: 石头", screen);
        Assert.DoesNotContain("nameTxt: 小丫", screen);
    }

    [Fact]
    public void RelationshipColourChangesAtTheBandEdges()
    {
        Ready();
        FriendWindowItem item = MainPage.Instance.friendWindow.prefab.GetComponent<FriendWindowItem>();
        int[] values = { 20, 21, 40, 41, 60, 61, 90, 91 };
        // Each pair of values sits on either side of a band edge, so the colour must change
        // between 20 and 21, 40 and 41, 60 and 61, and 90 and 91.
        Color[] colours = { item.c1, item.c2, item.c2, item.c3, item.c3, item.c4, item.c4, item.c5 };

        for (int i = 0; i < values.Length; i++)
        {
            item.Init(new EnemyData { id = "srz1", relationshipValue = values[i] });
            Assert.Equal(colours[i], item.numMask.color);
        }
    }

    /// <summary>
    /// A ready game with every main-page button turned on.
    /// </summary>
    static void Ready()
    {
        Play.Ready();
        ButtonData b = GameManager.data.btns;
        // All five flags are set before RefreshButton is called, so the page shows each button the
        // tests click.
        b.build = b.friend = b.hero = b.search = b.skill = true;
        MainPage.Instance.RefreshButton();
    }

    /// <summary>
    /// Confirms the recruit, returns the refusal and closes it.
    /// </summary>
    static string Refusal()
    {
        Play.Click("sureBtn");
        string text = Play.Text("contentTxt");
        // Closing the refusal lets the next sureBtn click reach the recruit panel again.
        Play.Click("okBtn");
        return text;
    }
}
