/*
 * Builds every prefab and both scenes in code and registers them with Host, so Resources.Load and
 * SceneManager.LoadScene find them by path or name. Register runs first: it creates the hidden
 * holder, the audio clips and the panel, popup and battle-piece templates. It then registers the
 * builders for the main and battle scenes. Fill is the shared step: it adds one child per empty UI
 * field, named after the field, which is how objects can be found by name. Fields set before Fill
 * are kept, so in each builder the order of assignments and Fill matters.
 */
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// 场景和预制件：Unity里是编辑器资源，这里用代码搭出来，注册给替身引擎。
/// 每个物体都以持有它的字段命名，控制台按名字找物体。
/// </summary>
public static class Layout
{
    //预制件都放在这个隐藏的根下面，切场景不销毁
    static GameObject holder;
    /// <summary>
    /// The two battle pieces are built once and handed to the BattleManager of each battle scene
    /// built.
    /// </summary>
    static GameObject meHero, enemyHero;
    static AudioClip bgmClip;

    /// <summary>
    /// Only fields whose declared type is exactly one of these are filled; IndexOf compares types
    /// by equality, so subclasses and lists are left alone.
    /// </summary>
    static readonly System.Type[] uiTypes =
    {
        typeof(Text), typeof(Button), typeof(Image), typeof(RawImage), typeof(Toggle), typeof(Slider),
        typeof(GridLayoutGroup), typeof(AudioSource), typeof(Animator), typeof(DOTweenAnimation), typeof(GameObject)
    };

    public static void Register()
    {
        holder = new GameObject("Prefabs");
        // Deactivating the holder keeps the templates inactive in the hierarchy while each root
        // stays active itself, so copies taken with Instantiate start active.
        holder.SetActive(false);
        Object.DontDestroyOnLoad(holder);

        //空白音频
        bgmClip = AudioClip.Create("bgm", 44100 * 5, 1, 44100, false);
        foreach (string n in new[] { "gap", "gapover", "close", "skill", "dmg", "dead", "setin" })
        {
            // Each effect clip is half a second (22050 samples at 44100 Hz) and is registered
            // under "Audio/" plus its name, e.g. "Audio/dead".
            Host.RegisterResource(Const.clipFloder + n, AudioClip.Create(n, 22050, 1, 44100, false));
        }

        BuildPop();
        Prefab<Gap>(Const.panelFloder + "Gap");
        DamageUI dmg = Prefab<DamageUI>(Const.gamePrefabFloder + "damageUI");
        // DamageUI's txt is the Text on the root itself, set by hand instead of through Fill.
        dmg.txt = dmg.gameObject.AddComponent<Text>();
        BuildRewardHero();
        BuildPanels();
        BuildPreBattle();
        // Pieces are parented under the holder, so they need it built first.
        meHero = Piece("meHeroGo", true);
        enemyHero = Piece("EnemyHeroGo", false);

        Host.RegisterScene("main", BuildMain);
        Host.RegisterScene("battle", BuildBattle);
    }

    #region 工具

    /// <summary>
    /// 给组件每个还是空的UI类型公有字段，挂一个以字段命名、带该组件的子物体
    /// </summary>
    static T Fill<T>(T c, params string[] skip) where T : Component
    {
        // Public instance fields include inherited ones, so base-class fields are filled or
        // skipped by name too.
        foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
        {
            if (f.GetValue(c) != null || System.Array.IndexOf(uiTypes, f.FieldType) < 0 || System.Array.IndexOf(skip, f.Name) >= 0)
            {
                continue;
            }
            GameObject go = Go(f.Name, c.transform);
            // A GameObject field gets the bare child; any other field gets a new component of
            // exactly its type, e.g. a Text field named content becomes a child "content" with a
            // Text.
            f.SetValue(c, f.FieldType == typeof(GameObject) ? (object)go : go.AddComponent(f.FieldType));
        }
        return c;
    }

    static GameObject Go(string name, Transform parent, Vector3 pos = default(Vector3))
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent);
        go.transform.localPosition = pos;
        return go;
    }

    static T Add<T>(string name, Transform parent, Vector3 pos = default(Vector3)) where T : Component
    {
        return Go(name, parent, pos).AddComponent<T>();
    }

    /// <summary>
    /// 预制件根物体在holder下，自身是激活的，名字取路径最后一段
    /// </summary>
    static T Prefab<T>(string path) where T : Component
    {
        // "Prefabs/Panel/bagPanel" gives an object named "bagPanel", registered under the full
        // path.
        GameObject go = Go(path.Substring(path.LastIndexOf('/') + 1), holder.transform);
        Host.RegisterResource(path, go);
        return go.AddComponent<T>();
    }

    /// <summary>
    /// 面板预制件，路径名即PanelType名
    /// </summary>
    static T Panel<T>(PanelType type) where T : PanelBase
    {
        return Prefab<T>(Const.panelFloder + type);
    }

    /// <summary>
    /// 隐藏的行模板，克隆后再显示
    /// </summary>
    static GameObject Row<T>(Transform parent, string name) where T : Component
    {
        // Fill runs while the row is active; deactivating afterwards hides the template, and
        // panels call SetActive(true) on each clone.
        GameObject go = Go(name, parent);
        Fill(go.AddComponent<T>());
        go.SetActive(false);
        return go;
    }

    static GameObject FriendRow(Transform parent, string name)
    {
        GameObject go = Row<FriendWindowItem>(parent, name);
        FriendWindowItem f = go.GetComponent<FriendWindowItem>();
        //关系值从低到高：红、橙、黄、黄绿、绿
        f.c1 = Color.red;
        f.c2 = new Color(1f, 0.5f, 0f, 1f);
        f.c3 = new Color(1f, 1f, 0f, 1f);
        f.c4 = new Color(0.5f, 1f, 0f, 1f);
        f.c5 = Color.green;
        return go;
    }

    /// <summary>
    /// 可拖动的按钮，Button的点击调TouchMove.OnClick（Unity里在面板上连的）
    /// </summary>
    static TouchMove Touch(string name, Transform parent)
    {
        TouchMove tm = Add<TouchMove>(name, parent);
        tm.gameObject.AddComponent<Button>().onClick.AddListener(tm.OnClick);
        return tm;
    }

    /// <summary>
    /// 格子坐标：x=1最前排，我方在左边镜像；偶数列只有3格，错开半格
    /// </summary>
    static Vector3 Cell(int x, int y, bool isMe)
    {
        // Odd columns hold 4 cells centred on y = 2.5 and even columns 3 cells centred on y = 2,
        // all 2 apart. Cell(1, 1, true) is (-2, -3) and Cell(2, 1, false) is (4, -2).
        float py = x % 2 == 0 ? (y - 2) * 2f : (y - 2.5f) * 2f;
        return new Vector3((isMe ? -2f : 2f) * x, py);
    }

    static int Rows(int x)
    {
        // Columns of 4, 3, 4 and 3 give 14 cells per side.
        return x % 2 == 0 ? 3 : 4;
    }

    #endregion

    #region 预制件

    static void BuildPop()
    {
        // Fill runs first so okT and okBtn both exist before the text is moved under its button;
        // cancel works the same way.
        Pop pop = Fill(Prefab<Pop>(Const.panelFloder + "Pop"));
        pop.okT.transform.SetParent(pop.okBtn.transform);
        pop.cancelT.transform.SetParent(pop.cancelBtn.transform);
    }

    static void BuildRewardHero()
    {
        RewardHeroPanel r = Prefab<RewardHeroPanel>(Const.panelFloder + "RewardHeroPanel");
        // The star is created before Fill, so Fill leaves that field alone; it starts hidden.
        r.star = Go("star", r.transform);
        r.star.AddComponent<Text>().text = "★";
        r.star.SetActive(false);
        Fill(r);
    }

    //面板都不填anim：没有关闭动画，点关闭立即销毁
    static void BuildPanels()
    {
        Fill(Panel<StoryPanel>(PanelType.storyPanel), "anim");

        BuildingPanel building = Panel<BuildingPanel>(PanelType.buildingPanel);
        // The row's Text sits on the row itself, because BuildingPanel calls GetComponent<Text>()
        // on each clone.
        building.item = Go("item", building.transform);
        building.item.AddComponent<Text>();
        building.item.SetActive(false);
        Fill(building, "anim");

        FriendPanel friend = Panel<FriendPanel>(PanelType.friendPanel);
        friend.item = FriendRow(friend.transform, "item");
        Fill(friend, "anim");

        Fill(Panel<FriendDetailPanel>(PanelType.friendDetail), "anim");

        SoilderPanel soilder = Panel<SoilderPanel>(PanelType.soilderPanel);
        soilder.item = Row<HeroWindowsItem>(soilder.transform, "item");
        Fill(soilder, "anim");

        // The skill texts are moved under their buttons once Fill has created both. The enemyHero
        // panel below skips the buttons, which stay null, while its skill texts stay unparented.
        HeroDetailPanel hero = Fill(Panel<HeroDetailPanel>(PanelType.HeroDetailPanel), "anim");
        hero.skillTxt1.transform.SetParent(hero.skillBtn1.transform);
        hero.skillTxt2.transform.SetParent(hero.skillBtn2.transform);
        hero.skillTxt3.transform.SetParent(hero.skillBtn3.transform);
        //敌方英雄：只看不改，没有技能和征兵按钮
        Fill(Panel<HeroDetailPanel>(PanelType.enemyHero), "anim", "skillBtn1", "skillBtn2", "skillBtn3", "recruitBtn");

        BagPanel bag = Panel<BagPanel>(PanelType.bagPanel);
        bag.item = Row<SkillItem>(bag.transform, "item");
        Fill(bag, "anim");

        SearchPanel search = Panel<SearchPanel>(PanelType.searchPanel);
        search.item = Row<SearchHeroItem>(search.transform, "item");
        Fill(search, "anim");

        Fill(Panel<SystemPanel>(PanelType.systemPanel), "anim");

        PanelBase help = Panel<PanelBase>(PanelType.preBattleHelp);
        Go("helpTxt", help.transform).AddComponent<Text>().text =
            "把下方的英雄头像拖到我方格子里，第1列是前排。\n点出征开始战斗，每次出征消耗100行动力。";
        Fill(help, "anim");

        BagDetail detail = Fill(Panel<BagDetail>(PanelType.BagDetail), "anim");
        // up and down are moved under btns once Fill has created all three.
        detail.up.transform.SetParent(detail.btns.transform);
        detail.down.transform.SetParent(detail.btns.transform);

        Fill(Panel<GetSoilderPanel>(PanelType.GetSoilderPanel), "anim");
        //等待中不能关，关了招募就白花了令牌
        Fill(Panel<WaitingPanel>(PanelType.WaitingPanel), "anim", "exitBtn");
    }

    /// <summary>
    /// 出征面板：英雄头像模板、敌方格子和我方可放置的格子，坐标和战场一致
    /// </summary>
    static void BuildPreBattle()
    {
        PreBattlePane pb = Panel<PreBattlePane>(PanelType.preBattlePanel);

        // The icon template carries a RawImage on its child, is hidden after Fill, and is stored
        // as heroIcon for cloning.
        PreBattle_IconImg icon = Add<PreBattle_IconImg>("heroIcon", pb.transform);
        icon.childIcon = Add<PreBattle_Icon>("childIcon", icon.transform);
        icon.childIcon.gameObject.AddComponent<RawImage>();
        Fill(icon);
        icon.gameObject.SetActive(false);
        pb.heroIcon = icon.gameObject;

        pb.eDots = new List<PreBattle_dot>();
        // eDots lists the enemy cells in x-then-y order; own cells are only named, tagged and
        // positioned, mirrored across x = 0 (eDot1_1 at (2, -3), dot1_1 at (-2, -3)).
        for (int x = 1; x <= 4; x++)
        {
            for (int y = 1; y <= Rows(x); y++)
            {
                PreBattle_dot e = Add<PreBattle_dot>("eDot" + x + "_" + y, pb.transform, Cell(x, y, false));
                e.x = x;
                e.y = y;
                e.gameObject.AddComponent<RawImage>();
                e.txt = e.gameObject.AddComponent<Text>();
                pb.eDots.Add(e);

                //我方格子：拖放只认tag为dot的物体
                PreBattle_dot me = Add<PreBattle_dot>("dot" + x + "_" + y, pb.transform, Cell(x, y, true));
                me.x = x;
                me.y = y;
                me.gameObject.tag = "dot";
                // Own cells show their coordinate as text, e.g. "2-3".
                me.gameObject.AddComponent<Text>().text = x + "-" + y;
            }
        }
        Fill(pb, "anim");
    }

    /// <summary>
    /// 战棋：一秒左右走过整个战场（16个单位）
    /// </summary>
    static GameObject Piece(string name, bool isMe)
    {
        GameObject go = Go(name, holder.transform);
        // HeroHealth is the only component on the piece that gets its UI fields filled.
        go.AddComponent<HeroSpirite>().isMe = isMe;
        go.AddComponent<HeroMove>().speed = 16f;
        Fill(go.AddComponent<HeroHealth>());
        go.AddComponent<HeroAttack>();
        go.AddComponent<HeroAnim>();
        go.AddComponent<Animator>();
        go.AddComponent<DOTweenAnimation>();
        go.AddComponent<AudioItem>();
        return go;
    }

    #endregion

    #region 场景

    /// <summary>
    /// 音乐管理，每个场景最先建；已有的话新的自己销毁
    /// </summary>
    static void BuildAudio()
    {
        GameObject go = new GameObject("AudioManager");
        // Kept inactive while its fields and bgms are set, so the AudioManager's startup code only
        // runs once they are in place.
        go.SetActive(false);
        AudioManager am = Fill(go.AddComponent<AudioManager>());
        am.bgms = new AudioClip[] { bgmClip };
        go.SetActive(true);
    }

    static void BuildMain()
    {
        BuildAudio();

        GameObject root = new GameObject("MainPage");
        // The whole page is assembled while inactive and activated last, so MainPage starts with
        // every reference set.
        root.SetActive(false);
        MainPage mp = root.AddComponent<MainPage>();
        Transform t = root.transform;

        // closeBtn and rootGo are skipped on the info and message windows and stay null.
        mp.infoWin = Fill(Add<InfoWindow>("infoWin", t), "closeBtn", "rootGo");
        Fill(mp);

        mp.msgWin = Add<MainPageMsgWindow>("msgWin", t);
        // The message row template has a Text and a MainPageMsgItem and, unlike Row templates,
        // stays active.
        mp.msgWin.item = Go("item", mp.msgWin.transform);
        mp.msgWin.item.AddComponent<Text>();
        mp.msgWin.item.AddComponent<MainPageMsgItem>();
        Fill(mp.msgWin, "closeBtn", "rootGo");

        mp.heroWindow = Add<HeroWindow>("heroWindow", t);
        mp.heroWindow.prefab = Row<HeroWindowsItem>(mp.heroWindow.transform, "prefab");
        Fill(mp.heroWindow);

        mp.friendWindow = Add<FriendWindow>("friendWindow", t);
        mp.friendWindow.prefab = FriendRow(mp.friendWindow.transform, "prefab");
        Fill(mp.friendWindow);

        // missionWin gets no Fill, so its fields are left as the component has them.
        mp.missionWin = Add<MissionWindow>("missionWin", t);

        mp.buildingBtn = Touch("buildingBtn", t);
        mp.searchBtn = Touch("searchBtn", t);
        mp.bagBtn = Touch("bagBtn", t);
        mp.enemiesBtn = Touch("enemiesBtn", t);
        mp.soilderBtn = Touch("soilderBtn", t);
        mp.achieveBtn = Touch("achieveBtn", t);
        mp.helpBtn = Touch("helpBtn", t);
        mp.nextWeekbtn = Touch("nextWeekbtn", t);
        mp.systemBtn = Touch("systemBtn", t);

        //彩色按钮底
        mp.btnColor = new List<GameObject>();
        for (int i = 0; i < 3; i++)
        {
            // The three children all share the name btnColor, so looking one up by name can't tell
            // them apart.
            GameObject go = Go("btnColor", t);
            go.AddComponent<Image>();
            go.AddComponent<RandomColor>().colors = new Color[]
            {
                new Color(1f, 0.8f, 0.8f, 1f), new Color(0.8f, 1f, 0.8f, 1f), new Color(0.8f, 0.8f, 1f, 1f)
            };
            mp.btnColor.Add(go);
        }

        Add<CloudMove>("cloud", t, new Vector3(0, 3));

        ClickShowTip tip = Add<ClickShowTip>("tipBtn", t);
        // The tip button's click calls ClickShowTip.Click; the tip text starts hidden.
        tip.gameObject.AddComponent<Button>().onClick.AddListener(tip.Click);
        tip.tip = Go("tip", tip.transform);
        tip.tip.AddComponent<Text>().text = "点下一周推进时间，收获、消耗和人口随之变化";
        tip.tip.AddComponent<DOTweenAnimation>();
        tip.tip.SetActive(false);

        root.SetActive(true);
    }

    static void BuildBattle()
    {
        BuildAudio();

        GameObject root = new GameObject("Battle");
        root.SetActive(false);
        Transform t = root.transform;

        BattleManager bm = Add<BattleManager>("BattleManager", t);
        // These fields are assigned before Fill(bm) and are kept by it.
        bm.exitBtn = Touch("exitBtn", bm.transform);
        bm.speedBtn = Touch("speedBtn", bm.transform);
        bm.meHeroGo = meHero;
        bm.EnemyHeroGo = enemyHero;
        bm.meSkillGo = Row<SkillItem>(bm.transform, "meSkillGo");
        bm.eSkillGo = Row<SkillItem>(bm.transform, "eSkillGo");
        bm.skillUIItem = Row<SkillAnim>(bm.transform, "skillUIItem");
        Fill(bm);
        // roundTxt and timeSpeedTxt are created by Fill, so their starting text can only be set
        // after it.
        bm.roundTxt.text = "第1回合";
        bm.timeSpeedTxt.text = "x1";

        GameMsgWindow msg = Add<GameMsgWindow>("GameMsgWindow", t);
        msg.item = Go("item", msg.transform);
        msg.item.AddComponent<Text>();
        Fill(msg);

        //战场格子
        bm.dotsMe = new List<GameObject>();
        bm.dotEnemy = new List<GameObject>();
        GameObject grid = Go("grid", t);
        // Each (x, y) adds one own and one enemy cell, so index i in dotsMe and dotEnemy is the
        // same coordinate; x = 2, y = 1 is index 4, after column 1's four cells.
        for (int x = 1; x <= 4; x++)
        {
            for (int y = 1; y <= Rows(x); y++)
            {
                Dot me = Add<Dot>("dotMe" + x + "_" + y, grid.transform, Cell(x, y, true));
                me.X = x;
                me.Y = y;
                bm.dotsMe.Add(me.gameObject);
                Dot e = Add<Dot>("dotEnemy" + x + "_" + y, grid.transform, Cell(x, y, false));
                e.X = x;
                e.Y = y;
                bm.dotEnemy.Add(e.gameObject);
            }
        }

        // Activating last lets the battle start with all references in place.
        root.SetActive(true);
    }

    #endregion
}
