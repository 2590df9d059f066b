/*
 * Runs the main page as a player would. Play.NewGame or Play.Ready starts the game, Play.Click
 * presses a control by name, and Play.Text and Play.Shown read the screen. Restart keeps
 * persistentDataPath across Play.Reset, so a second Play.Start reads the first run's save; that is
 * how continuing and saved settings are tested. The TapDB stub keeps the last values reported, so
 * tests can assert what was sent.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The main page through the real scene: new game, continue, next week, info tips, help, sound.
/// </summary>
public class MainPageTests
{
    /// <summary>
    /// Hidden in a new game; weekly stories reveal them, for example buildingBtn at week 2 and
    /// searchBtn at month 2.
    /// </summary>
    static readonly string[] StoryButtons = { "buildingBtn", "searchBtn", "bagBtn", "enemiesBtn", "soilderBtn", "achieveBtn", "helpBtn" };

    [Fact]
    public void NewGameShowsTheTribeTheOpeningStoryAndTheEightPopsInOrder()
    {
        Play.NewGame();

        Assert.Equal("居民：450", Play.Text("population"));
        Assert.Equal("部落令牌：10", Play.Text("hireCard"));
        Assert.Equal("1年1月1周", Play.Text("timeTxt"));
        Assert.True(Play.Shown("systemBtn") && Play.Shown("nextWeekbtn"));
        Assert.All(StoryButtons, b => Assert.False(Play.Shown(b)));
        Assert.StartsWith("远征失败", Play.Text("content"));
        Assert.True(File.Exists(Play.SaveFile));

        List<string> pops = new List<string>();
        // Confirms pops until none is left, collecting each text so the count and order are
        // checked.
        while (Play.Shown("okBtn"))
        {
            pops.Add(Play.Text("contentTxt"));
            Play.Click("okBtn");
        }
        Assert.Equal(8, pops.Count);
        Assert.Equal("我叫胡胖，是你的手下", pops[0]);
        Assert.Equal("几千的士兵现在逃亡还剩下450人了", pops[2]);
        Assert.Equal("大家一起加油吧。", pops[7]);
        Assert.Equal("测试", TapDB.name);
        Assert.Equal(GameManager.data.uid, TapDB.user);
    }

    [Fact]
    public void ContinueLoadsTheSaveWithoutTheOpening()
    {
        Play.Ready();
        // Changed before next week, so the save written by next week holds it.
        GameManager.data.attribute.fruit = 4321;
        Play.Click("nextWeekbtn");

        Restart();

        Assert.Equal("1年1月2周", Play.Text("timeTxt"));
        Assert.StartsWith("4336金币", Play.Text("fruit"));
        Assert.False(Play.Shown("okBtn"));
        Assert.False(Play.Shown("content"));
        // buildingBtn shows because week 2 had already revealed it before the restart.
        Assert.True(Play.Shown("buildingBtn"));
    }

    [Fact]
    public void NextWeekAddsIncomeTakesUpkeepOpensTheWeeksStoryAndSaves()
    {
        Play.Ready();
        AttributeData a = GameManager.data.attribute;
        a.fruit = 100;
        a.fruit_income = 10;
        a.food = 1000;
        a.food_income = 50;
        a.meat = 500;
        a.meat_income = 7;
        a.health = 60;
        a.XingDongLi = 0;
        a.XingDongLiMax = 200;

        Play.Click("nextWeekbtn");

        // tt +5 fruit; army is hupang's 300 hp: food 450 + 300, meat 45 + 60.
        Assert.Equal("1年1月2周", Play.Text("timeTxt"));
        // fruit 100 + 10 income + 5 = 115. food 1000 + 50 − 750 = 300, and meat 500 + 7 − 105 =
        // 402. The list shows the net amounts: 50 − 750 = −700 and 7 − 105 = −98. XingDongLi
        // refills to its maximum.
        Assert.Equal(115, a.fruit);
        Assert.Equal(300, a.food);
        Assert.Equal(402, a.meat);
        Assert.Equal(460, a.population);
        Assert.Equal(200, a.XingDongLi);
        Assert.Equal("本周粮食-700，肉-98", Play.Text("item(Clone)"));
        Assert.Equal("族人们开始搭起棚屋。\n可以建造和查看建筑了。", Play.Text("content"));
        Assert.True(Play.Shown("buildingBtn"));
        Assert.False(Play.Shown("soilderBtn"));
        // Year, month and week packed as digits: week 2 of month 1, year 1 gives 10102.
        Assert.Equal(10102, TapDB.level);
        Assert.Equal("测试", TapDB.name);
        PlayerData saved = Util.Load("");
        Assert.Equal(2, saved.weak);
        Assert.Equal(115, saved.attribute.fruit);
        Assert.True(saved.btns.build);
    }

    [Fact]
    public void NextWeekRollsMonthAndYearAndShortagesStarveAndSicken()
    {
        Play.Ready();
        AttributeData a = GameManager.data.attribute;
        GameManager.data.weak = 4;
        a.food = 0;
        a.meat = 0;
        a.population = 1000;
        a.health = 62;

        Play.Click("nextWeekbtn");

        // Food short by 1300 kills 1300 * 38 / 100; the meat shortage then drops health below 60.
        Assert.Equal("1年2月1周", Play.Text("timeTxt"));
        Assert.StartsWith("听说荒野里有流浪的勇士", Play.Text("content"));
        Assert.True(Play.Shown("searchBtn"));
        Assert.Equal(0, a.food);
        Assert.Equal(0, a.meat);
        Assert.Equal(57, a.health);
        Assert.Equal(1000 - 494 - 10, a.population);

        GameManager.data.month = 12;
        GameManager.data.weak = 4;
        a.population = 5;
        a.health = 3;
        Play.Click("nextWeekbtn");

        // Week 4 of month 12 rolls into year 2, month 1, week 1, giving 20101. Health 3 and
        // population 5 both stop at 0.
        Assert.Equal("2年1月1周", Play.Text("timeTxt"));
        Assert.Equal(20101, TapDB.level);
        Assert.Equal(0, a.health);
        Assert.Equal(0, a.population);
    }

    [Fact]
    public void InfoTipsTurnRedAtBreakEvenAndTheirButtonsExplain()
    {
        Play.Ready();
        AttributeData a = GameManager.data.attribute;
        // Income exactly equal to the upkeep traced in the next-week test counts as short, so it
        // turns red. One more turns it black, just as 60 does for police and health.
        a.food_income = 450 + 300;
        a.meat_income = 45 + 60;
        a.police = 59;
        a.health = 59;
        MainPage.Instance.Refresh();

        Assert.Equal(Color.red, Colour("food"));
        Assert.Equal(Color.red, Colour("meat"));
        Assert.Equal(Color.red, Colour("police"));
        Assert.Equal(Color.red, Colour("health"));
        Assert.StartsWith("食物库存供给不足", Tip("foodGo"));
        Assert.StartsWith("肉库存供给不足", Tip("meatGo"));
        Assert.StartsWith("治安低", Tip("policeDot"));
        Assert.StartsWith("健康低", Tip("healthDot"));

        a.food_income++;
        a.meat_income++;
        a.police = 60;
        a.health = 60;
        MainPage.Instance.Refresh();

        foreach (string t in new[] { "food", "meat", "police", "health" })
        {
            Assert.Equal(Color.black, Colour(t));
        }
        foreach (string b in new[] { "foodGo", "meatGo", "policeDot", "healthDot" })
        {
            Assert.False(Play.Shown(b));
        }
    }

    [Fact]
    public void HelpAndAchievementSayInDevelopment()
    {
        Play.Ready();
        GameManager.data.btns.help = true;
        GameManager.data.btns.achievement = true;
        // The flags only take effect on screen after RefreshButton.
        MainPage.Instance.RefreshButton();

        Assert.StartsWith("开发中", Tip("helpBtn"));
        Assert.StartsWith("开发中", Tip("achieveBtn"));
    }

    [Fact]
    public void MusicAndSoundFollowTheSettings()
    {
        Play.Ready();
        Assert.True(AudioManager.Instance.bgm.isPlaying);
        Assert.True(AudioManager.Instance.efm.isPlaying);

        GameManager.data.bgm = false;
        GameManager.data.efm = false;
        Util.Save();
        Restart();
        Assert.False(AudioManager.Instance.bgm.isPlaying);
        // These clicks would sound an effect if effects were on; it stays silent.
        Play.Click("systemBtn");
        Play.Click("exitBtn");
        Assert.False(AudioManager.Instance.efm.isPlaying);
    }

    static Color Colour(string text)
    {
        return Host.Find(text).GetComponent<Text>().color;
    }

    /// <summary>
    /// Clicks a tip button, returns the pop's text and closes the pop.
    /// </summary>
    static string Tip(string button)
    {
        Play.Click(button);
        string text = Play.Text("contentTxt");
        Play.Click("okBtn");
        return text;
    }

    /// <summary>
    /// A second start on the same save: a fresh engine and game state.
    /// </summary>
    static void Restart()
    {
        // Read before Play.Reset and written back after it, so Play.Start looks for the save where
        // the first run wrote it.
        string path = Application.persistentDataPath;
        Play.Reset();
        Application.persistentDataPath = path;
        Play.Start();
    }
}
