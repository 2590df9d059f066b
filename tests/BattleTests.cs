/*
 * Plays the pre-battle panel and the battle through the real scenes, then checks battle rules on
 * pieces placed directly. Scene tests open the panel for the first tribe, drag icons onto cells
 * with Host.Drag and advance time with Host.Frame and Host.Run; ToBattle and Fight bundle that
 * path. Rule tests use Field, which fills GameManager's two bridge fields with squads built by H
 * before the battle scene loads. Every test starts through Play.Ready, ToBattle or Field, which
 * call Play.Ready or Play.Reset before touching shared static state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// Pre-battle and battle through the real scenes, then the battle rules on real pieces.
/// </summary>
public class BattleTests
{
    [Fact]
    public void PreBattleTotalsTheDraggedHeroAndStartsTheBattle()
    {
        Play.Ready();
        // Read before going, so the later check shows that starting the battle takes exactly 100.
        int xdl = GameManager.data.attribute.XingDongLi;
        UIManager.ShowPanel(PanelType.preBattlePanel, GameManager.data.enemies[0]);
        Host.Frame();
        Assert.Equal("总兵力：550", Play.Text("eTotol"));

        Play.Click("goBtn");
        Assert.Equal("请配置将领（拖拽下方头像到上面格子中）", Play.Text("contentTxt"));
        Play.Click("okBtn");

        // The first hero counts 300 on a cell. A drag ending on no cell (null) takes it off.
        // Dropping it on dot1_1 and then dot1_2 moves it rather than placing it twice.
        Host.Drag("childIcon", "dot1_1");
        Assert.Equal("总兵力：300", Play.Text("meTotol"));
        Host.Drag("childIcon", null);
        Assert.Equal("总兵力：0", Play.Text("meTotol"));
        Host.Drag("childIcon", "dot1_1");
        Host.Drag("childIcon", "dot1_2");
        Assert.Equal("总兵力：300", Play.Text("meTotol"));

        // Points are spent at once, but the battle scene only appears after 1.1 seconds of play.
        Play.Click("goBtn");
        Assert.Equal(xdl - 100, GameManager.data.attribute.XingDongLi);
        Assert.False(Play.Shown("BattleManager"));
        Host.Run(1.1f);
        Assert.Equal("你找死", Play.Text("contentTxt"));
        // The piece holds the same HeroData object as the player's list, not a copy, so battle
        // changes reach the player's hero.
        HeroSpirite piece = Assert.Single(BattleManager.Instance.meInstance);
        Assert.Equal((1, 2), (piece.data.X, piece.data.Y));
        Assert.Same(GameManager.data.heros[0], piece.data.data);
    }

    [Fact]
    public void DropOnItsOwnOrAnOccupiedCellKeepsEachHeroCounted()
    {
        Play.Ready();
        GameManager.data.heros.Add(ConfigData.GetHero("shitou"));
        UIManager.ShowPanel(PanelType.preBattlePanel, GameManager.data.enemies[0]);
        Host.Frame();
        // The icons as the screen dump lists them: 胡胖 (300), then 石头 (400).
        string[] icons = Regex.Matches(Host.Dump(), @"#(\d+) childIcon").Select(m => "#" + m.Groups[1].Value).ToArray();
        // Both icons are named childIcon, so the ids taken from the dump address them one by one.
        // The same icon dropped twice on its own cell counts once.
        Host.Drag(icons[0], "dot1_1");
        Host.Drag(icons[0], "dot1_1");
        Assert.Equal("总兵力：300", Play.Text("meTotol"));

        // The 400-troop icon dropped on the taken cell replaces the first hero in the count.
        // Moving the first hero to dot1_2 then counts both: 300 + 400 = 700.
        Host.Drag(icons[1], "dot1_1");
        Assert.Equal("总兵力：400", Play.Text("meTotol"));
        Host.Drag(icons[0], "dot1_2");
        Assert.Equal("总兵力：700", Play.Text("meTotol"));
    }

    [Fact]
    public void PreGameOpensThePaneWithNoTribe()
    {
        Play.Ready();
        // With no tribe the enemy side totals 0, yet placing a hero still counts.
        new GameObject("preGame").AddComponent<PreGame>();
        Host.Frame();
        Assert.Equal("总兵力：0", Play.Text("eTotol"));
        Host.Drag("childIcon", "dot1_1");
        Assert.Equal("总兵力：300", Play.Text("meTotol"));
    }

    [Fact]
    public void WonBattleOvercomesTheTribeAndWritesTheHeroBack()
    {
        ToBattle(2000);
        HeroData hero = GameManager.data.heros[0];
        EnemyData tribe = GameManager.data.enemies[0];
        int exp = hero.exp;
        // A win sets the relationship to 100 and adds 5 exp. The hero, sent with 2000 troops,
        // comes back with 1200. The 5× speed set by Fight is back to 1.
        Fight();
        Assert.Equal("啊啊啊！竟然...好吧，你赢了！", Play.Text("contentTxt"));
        Assert.True(tribe.isOvercomed);
        Assert.Equal(100, tribe.relationshipValue);
        Assert.Equal(exp + 5, hero.exp);
        Assert.Equal(1200, hero.hp);
        Assert.Equal(1f, Time.timeScale);

        Play.Click("okBtn");
        Host.Run(1.1f);
        Assert.Contains("本次战斗征服部落石人寨", Play.Text("contentTxt"));
        Assert.Contains("与【石人寨】的战斗胜利", Host.Dump());
    }

    [Fact]
    public void LostBattleLowersTheRelationshipAndReportsTheLoss()
    {
        // The relationship, 60 in a new game, drops by a random amount, so only its range is
        // checked.
        ToBattle(1);
        EnemyData tribe = GameManager.data.enemies[0];
        Fight();
        Assert.Equal("就这？？", Play.Text("contentTxt"));
        Assert.False(tribe.isOvercomed);
        Assert.InRange(tribe.relationshipValue, 31, 45);
        Assert.Equal(0, GameManager.data.heros[0].hp);

        Play.Click("okBtn");
        Host.Run(1.1f);
        Assert.Contains("关系下降", Play.Text("contentTxt"));
        Assert.Contains("战斗输了，不要放弃", Host.Dump());
    }

    [Fact]
    public void RetreatUpToRound10LowersTheRelationship()
    {
        ToBattle(2000);
        Round(10);
        // The exit pop pauses (scale 0), and cancel resumes.
        Play.Click("exitBtn");
        Assert.Equal(0f, Time.timeScale);
        Play.Click("cancelBtn");
        Assert.Equal(1f, Time.timeScale);

        Play.Click("exitBtn");
        Assert.Equal("全军撤退？", Play.Text("contentTxt"));
        Assert.Equal("是的", Play.Text("okT"));
        // After the taunt, okBtn restores speed. The hero never fought but is still expected back
        // with 1200 of its 2000 troops.
        Play.Click("okBtn");
        Assert.Equal("算你跑得快", Play.Text("contentTxt"));
        Play.Click("okBtn");
        Assert.Equal(1f, Time.timeScale);
        Host.Run(1.1f);
        Assert.Contains("关系下降", Play.Text("contentTxt"));
        Assert.InRange(GameManager.data.enemies[0].relationshipValue, 31, 45);
        Assert.Equal(1200, GameManager.data.heros[0].hp);
    }

    [Fact]
    public void RetreatIsRefusedFromRound11()
    {
        ToBattle(300);
        // From round 11 the refusal does not pause, the battle goes on, and the relationship keeps
        // its starting 60.
        Round(11);
        Play.Click("exitBtn");
        Assert.Equal("没有撤退可言", Play.Text("contentTxt"));
        Assert.Equal(1f, Time.timeScale);
        Play.Click("okBtn");
        Host.Run(1.1f);
        Assert.True(Play.Shown("BattleManager"));
        Assert.Equal(60, GameManager.data.enemies[0].relationshipValue);
    }

    [Fact]
    public void SpeedButtonIsRefusedUntilActivatedAndKeysSetTheScale()
    {
        ToBattle(300);
        Play.Click("speedBtn");
        Assert.Equal("未激活", Play.Text("contentTxt"));
        Assert.Equal(0f, Time.timeScale);
        Play.Click("okBtn");
        Assert.Equal(1f, Time.timeScale);

        // Z and W set 5× and 1×, each checked after a frame has run.
        Host.Key(KeyCode.Z);
        Host.Frame();
        Assert.Equal(5f, Time.timeScale);
        Host.Key(KeyCode.W);
        Host.Frame();
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void PieceWhoseTargetIsGoneStillWalksHomeAndEndsTheRound()
    {
        // Field leaves the intro pops open, so the foe moves only because it is put into walkBack
        // by hand. Its return home is expected to end round 1.
        BattleManager bm = Field(new[] { H(1, 1) }, new[] { H(1, 1) });
        HeroSpirite foe = bm.eInstance[0];
        Vector3 home = foe.GetComponent<HeroMove>().originPos;
        foe.transform.position = home + Vector3.left * 4;
        foe.StateMachine(enemyState.walkBack);
        foe.target = null;
        Host.Run(1f);
        Assert.True(Vector3.Distance(home, foe.transform.position) < 0.05f);
        Assert.Equal("第2回合", Play.Text("roundTxt"));
    }

    [Fact]
    public void SecondAndThirdSkillsRollTheirOwnChance()
    {
        // With skill_2 at chance 0 and skill_3 at 100, one attack raises only defence, from 50 to
        // 55. Both replacements are unlocked, unlike H's slots.
        BattleManager bm = Field(new[] { H(1, 1, speed: 0) }, new[] { H(1, 1) });
        HeroSpirite me = bm.meInstance[0];
        me.data.data.skill_2 = new SkillData { id = "s2", Name = "二", type = SkillType.meSingle, atk = 5, gailv = 0 };
        me.data.data.skill_3 = new SkillData { id = "s3", Name = "三", type = SkillType.meSingle, def = 5, gailv = 100 };
        me.DoAttack();
        Assert.Equal((50, 55), (me.data.data.attack, me.data.data.def));
    }

    [Fact]
    public void AttackDealsTheWorkedExampleAndTurnsTenOrLessIntoOneToNine()
    {
        // The 300-troop foe is expected to fall to 142, a loss of 158.
        BattleManager bm = Field(new[] { H(1, 1, 500, atk: 80) }, new[] { H(1, 1, 300, def: 50) });
        HeroSpirite me = bm.meInstance[0], foe = bm.eInstance[0];
        HeroHealth health = foe.GetComponent<HeroHealth>();
        me.target = foe;
        me.GetComponent<HeroAttack>().DoAttack();
        Assert.Equal(142, health.currentHp);

        // Only the data changes; health stays at 142, so the small second hit is expected to take
        // a random 1 to 9.
        me.data.data.hp = 50;
        me.data.data.attack = 50;
        foe.data.data.hp = 50;
        me.GetComponent<HeroAttack>().DoAttack();
        Assert.InRange(142 - health.currentHp, 1, 9);
    }

    // Rows: the comment's example; base capped at the target's troops and troop gap at +300%;
    // troop gap at −50% and attack gap at −20%; smart gap at −50% and speed gap at −5%.
    [Theory]
    [InlineData(1000, 90, 50, 50, 800, 50, 50, 50, 242)]
    [InlineData(10000, 50, 50, 50, 100, 50, 50, 50, 400)]
    [InlineData(1000, 0, 50, 50, 5000, 100, 50, 50, 60)]
    [InlineData(1000, 50, 0, 0, 1000, 50, 100, 100, 90)]
    public void DebuffDamageFollowsTheFormulaAndItsClamps(int hp, int atk, int smart, int speed, int foeHp, int foeDef, int foeSmart, int foeSpeed, int damage)
    {
        // H gives the foe 10000 health, so even 400 leaves it alive. Setting data.hp afterwards
        // changes the troops used but not that starting health. In row two the base is capped at
        // 100 troops, and +300% gives 100 × 4 = 400.
        BattleManager bm = Field(new[] { H(1, 1) }, new[] { H(1, 1, 10000, def: foeDef, smart: foeSmart, speed: foeSpeed) });
        HeroSpirite foe = bm.eInstance[0];
        foe.data.data.hp = foeHp;
        foe.ExecuteDebuff(new SkillData { hp = 1 }, new HeroData { hp = hp, attack = atk, smart = smart, speed = speed });
        Assert.Equal(10000 - damage, foe.GetComponent<HeroHealth>().currentHp);
    }

    [Fact]
    public void BuffHealsByTheCastersSmartAndStatsNeverFallBelowZero()
    {
        BattleManager bm = Field(new[] { H(1, 1, 500) }, new[] { H(1, 1) });
        HeroSpirite me = bm.meInstance[0];
        HeroData d = me.data.data;
        // maxHp 1000 leaves room above 500. Skill hp 50 from a caster with smart 100 heals to 720.
        d.maxHp = 1000;
        me.ExecuteBuff(new SkillData { hp = 50, atk = 3 }, new HeroData { smart = 100 });
        Assert.Equal(720, me.GetComponent<HeroHealth>().currentHp);
        Assert.Equal(53, d.attack);

        // Defence 50 − 60 stops at 0, and smart becomes 45. A skill with no hp leaves health
        // alone.
        me.ExecuteDebuff(new SkillData { def = 60, smrt = 5 }, new HeroData());
        Assert.Equal((0, 45), (d.def, d.smart));
        Assert.Equal(720, me.GetComponent<HeroHealth>().currentHp);
    }

    [Fact]
    public void GetTargetTakesRowThenRowPlusOneThenMinusOneColumnByColumn()
    {
        // From (1,2) it tries the same Y, then Y+1, then Y−1. From (1,4) the living (1,1) is still
        // taken before X 2. Null comes only when every enemy is dead.
        BattleManager bm = Field(new[] { H(1, 2), H(1, 4) }, new[] { H(1, 1), H(1, 2), H(1, 3), H(2, 2) });
        List<HeroSpirite> e = bm.eInstance;
        Assert.Same(e[1], bm.GetTarget(1, 2, true));
        e[1].isDead = true;
        Assert.Same(e[2], bm.GetTarget(1, 2, true));
        e[2].isDead = true;
        Assert.Same(e[0], bm.GetTarget(1, 2, true));
        Assert.Same(e[0], bm.GetTarget(1, 4, true));
        e[0].isDead = true;
        Assert.Same(e[3], bm.GetTarget(1, 2, true));
        e[3].isDead = true;
        Assert.Null(bm.GetTarget(1, 2, true));
        Assert.Same(bm.meInstance[1], bm.GetTarget(1, 3, false));
        bm.meInstance[1].isDead = true;
        Assert.Same(bm.meInstance[0], bm.GetTarget(1, 3, false));
    }

    [Fact]
    public void AddHpUIStopsAtZeroAndFillsTheBar()
    {
        BattleManager bm = Field(new[] { H(1, 1, 300) }, new[] { H(1, 1, 200) });
        // The amount is subtracted from our total of 300: 100 leaves 200, a further 500 stops at
        // 0, and −150 gives 150, a bar of 0.5. The enemy total gives 150/200 = 0.75.
        bm.AddHpUI(100, true);
        Assert.Equal("200/300", Play.Text("meHpTxt"));
        bm.AddHpUI(500, true);
        Assert.Equal("0/300", Play.Text("meHpTxt"));
        bm.AddHpUI(-150, true);
        Assert.Equal("150/300", Play.Text("meHpTxt"));
        Assert.Equal(0.5f, bm.meBar.fillAmount);
        bm.AddHpUI(50, false);
        Assert.Equal("150/200", Play.Text("eHpTxt"));
        Assert.Equal(0.75f, bm.eBar.fillAmount);
    }

    [Fact]
    public void DoSkillReachesTheCellTheRoundOrTheLivingSide()
    {
        BattleManager bm = Field(new[] { H(1, 1), H(1, 2) }, new[] { H(1, 1), H(1, 2), H(2, 1), H(2, 2), H(3, 3), H(4, 2) });
        HeroData caster = new HeroData();
        // eRound at (2,2) changes (1,1), (2,1), (2,2) and (3,3), but not (1,2) or (4,2).
        bm.DoSkill(new SkillData { type = SkillType.eRound, atk = 1, thisX = 2, thisY = 2 }, true, caster);
        Assert.Equal("1_1 2_1 2_2 3_3", Cells(bm.eInstance, h => h.attack));
        bm.DoSkill(new SkillData { type = SkillType.enemySingle, def = 1, thisX = 1, thisY = 2 }, true, caster);
        Assert.Equal("1_2", Cells(bm.eInstance, h => h.def));

        bm.meInstance[0].isDead = true;
        // With the flag false, eAll lands on our living piece only.
        bm.DoSkill(new SkillData { type = SkillType.eAll, smrt = 1 }, false, caster);
        Assert.Equal("1_2", Cells(bm.meInstance, h => h.smart));
        Assert.Equal("", Cells(bm.eInstance, h => h.smart));
    }

    /// <summary>
    /// A new game, our hero (troops hp) dragged to cell 1-2 against the first tribe, the battle loaded.
    /// </summary>
    static void ToBattle(int hp)
    {
        // A fixed seed makes the random rolls start from the same state in every run. Troops are
        // set before the panel opens so the drag counts them.
        Play.Ready();
        UnityEngine.Random.InitState(7);
        GameManager.data.heros[0].hp = hp;
        UIManager.ShowPanel(PanelType.preBattlePanel, GameManager.data.enemies[0]);
        Host.Frame();
        Host.Drag("childIcon", "dot1_2");
        Play.Click("goBtn");
        Host.Run(1.1f);
    }

    /// <summary>
    /// Confirms both intro pops and plays at 5× until the battle ends.
    /// </summary>
    static void Fight()
    {
        Play.Click("okBtn");
        Play.Click("okBtn");
        Host.Key(KeyCode.Z);
        // Capped at 3000 frames, so a battle that never ends fails the assert instead of hanging.
        for (int i = 0; i < 3000 && BattleManager.Instance.isBattle; i++)
        {
            Host.Frame();
        }
        Assert.False(BattleManager.Instance.isBattle);
    }

    static void Round(int n)
    {
        // currentRound is private and is set by reflection; no round is played.
        typeof(BattleManager).GetField("currentRound", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(BattleManager.Instance, n);
    }

    /// <summary>
    /// The battle scene with these squads (intro pops left open, so nothing moves).
    /// </summary>
    static BattleManager Field(DotData[] me, DotData[] enemy)
    {
        Play.Reset();
        GameManager.meBridgeData = new List<DotData>(me);
        GameManager.enemyBridgeData = new EnemyData { id = "t", Name = "敌", heros = new List<DotData>(enemy) };
        // LoadScene only records the scene as pending. Host.Frame loads it, and Instance is read
        // after that.
        SceneManager.LoadScene("battle");
        Host.Frame();
        return BattleManager.Instance;
    }

    /// <summary>
    /// Every stat is 50 unless given, and maxHp equals the troops; H(1, 2) has id "h12". Skills 2
    /// and 3 are locked.
    /// </summary>
    static DotData H(int x, int y, int hp = 300, int atk = 50, int def = 50, int smart = 50, int speed = 50)
    {
        HeroData d = new HeroData { id = "h" + x + y, Name = "兵" + x + y, hp = hp, maxHp = hp, attack = atk, def = def, smart = smart, speed = speed };
        d.skill_1 = new SkillData();
        d.skill_2 = new SkillData { isLock = true };
        d.skill_3 = new SkillData { isLock = true };
        return new DotData { X = x, Y = y, data = d };
    }

    /// <summary>
    /// The cells of the pieces whose stat moved off 50.
    /// </summary>
    static string Cells(List<HeroSpirite> side, Func<HeroData, int> stat)
    {
        // Relies on H's default of 50 and gives "" when nothing changed.
        return string.Join(" ", side.FindAll(p => stat(p.data.data) != 50).ConvertAll(p => p.data.X + "_" + p.data.Y));
    }
}
