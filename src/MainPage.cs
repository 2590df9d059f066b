/*
 * Drives the main screen. On Awake it publishes itself as Instance and runs Init, which prepares
 * config and save data, wires the nine buttons and fills the info, message, hero and enemy
 * windows. On the first run, Init also plays the opening story and dialogue. Each button handler
 * clears its red dot and records in storySave that the button was seen, then opens a panel or
 * popup. Refresh redraws the resources, the date and both list windows, and it runs again after
 * each week advances.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using System.Collections.Generic;
public class MainPage : MonoBehaviour
{
    /// <summary>
    /// Set in Awake; other panels, such as GetSoilderPanel, reach the hero window through it.
    /// </summary>
    public static MainPage Instance;
    #region MyRegion

   
    public HeroWindow heroWindow;
    public FriendWindow friendWindow;


    //信息框
    public InfoWindow infoWin;
    public MainPageMsgWindow msgWin;
    //任务框
    public MissionWindow missionWin;
    public TouchMove buildingBtn;
    public TouchMove searchBtn;
    public TouchMove bagBtn;
    public TouchMove enemiesBtn;
    public TouchMove soilderBtn;
    public TouchMove achieveBtn;
    public TouchMove helpBtn;
    public TouchMove nextWeekbtn;
    public TouchMove systemBtn;

    public Text timeTxt;
    public Text signTxt;

    public GameObject redDot_build;
    public GameObject redDot_soilder;
    public GameObject redDot_next;
    public GameObject redDot_friend;
    public GameObject redDot_search;
    public GameObject redDot_sys;
    public GameObject redDot_achieve;
    public GameObject redDot_bag;
    public GameObject redDot_hep;
    /// <summary>
    /// These objects are shown only when the save's isColor flag is on; see SetBtnColor.
    /// </summary>
    public List<GameObject> btnColor;

    public GridLayoutGroup laye;

    private void Awake()
    {
        // Instance is assigned before Init, so code reached during Init can already use it.
        Instance = this;
        Init();
    }
    public void Init()
    {
        // Config must load before any new save is built, because LoadNew reads heroes, enemies and
        // building levels from ConfigData.
        ConfigData.Init();
        // Only a present save with an empty uid is replaced. Util.Load reads the save file if one
        // exists and otherwise builds a new game, and the result is written back at once.
        if (GameManager.data != null && string.IsNullOrEmpty(GameManager.data.uid))
        {
            GameManager.data = Util.Load("");
            Util.Save();
            Debug.Log("save new ok");
        }

        SetBtnColor();

        AddListener();
        //更新UI
        //数据刷新
        infoWin.Init(GameManager.data.attribute);
        msgWin.Init();
        msgWin.Refresh(GameManager.msgCache);
        Refresh();
        signTxt.text = GameManager.data.name + "部落";

        RefreshButton();

        // The building with id tt is unlocked on every Init, whatever the saved value is.
        foreach (BuildingData build in GameManager.data.buildings)
        {
            if (build.id == "tt")
            {
                build.isLock = false;
            }
        }

        //判断是否是开始
        if (!GameManager.data.newStart)
        {
            // Setting newStart to true first keeps the opening story and dialogue from showing
            // again on later Init calls with this data.
            GameManager.data.newStart = true;
            //执行开场剧情
            UIManager.ShowPanel(PanelType.storyPanel, ConfigData.GetStory("start"));
            //显示开场白对话
            DialogData d = new DialogData();
            d.data = new List<PopData>()
            {
                new PopData(true,"胡胖","我叫胡胖，是你的手下","hupang",PopType.hero,null,"好的吧","不了",null),
                new PopData(true,"胡胖","我们任务执行失败，逃亡至此。","hupang",PopType.hero,null,"好的吧","不了",null),
                new PopData(true,"胡胖","几千的士兵现在逃亡还剩下450人了","hupang",PopType.hero,null,"好的吧","不了",null),
                new PopData(true,"胡胖","我们得好好发展。","hupang",PopType.hero,null,"好的吧","不了",null),
                new PopData(true,"胡胖","资源有金币、粮食、肉。金币很有用，可以干很多事情。粮食和肉则是维持生活的必需品！！","hupang",PopType.hero,null,"好的吧","不了",null),
                new PopData(true,"胡胖","每做一些事情也会需要行动力，行动力用光了，下一周会恢复的。","hupang",PopType.hero,null,"好的吧","不了",null),
                new PopData(true,"胡胖","居民的健康十分重要，小于60居民出生死亡率会下降，人口慢慢减少，反之则增加，居民会慢慢变多。","hupang",PopType.hero,null,"好的吧","不了",null),
                new PopData(true,"胡胖","大家一起加油吧。","hupang",PopType.hero,null,"好的吧","不了",null)
            };
            UIManager.ShowWeekPopList(d);
        }

        // Shows any message left by a finished battle; see ReadBattleData.
        ReadBattleData();

        // Music starts only when it is not already playing, so a repeated Init does not restart
        // the track.
        if (!AudioManager.Instance.bgm.isPlaying)
        {
            AudioManager.Instance.PlayBgm();
        }

        // The player's uid and name are sent to TapDB analytics on each Init.
        TapDB.setUser(GameManager.data.uid);
        TapDB.setName(GameManager.data.name);

    }

    public void SetBtnColor()
    {
        // isColor decides whether every object in btnColor is shown or hidden.
        if (GameManager.data.isColor)
        {
            foreach (GameObject go in btnColor)
            {
                go.SetActive(true);
            }
        }
        else
        {
            foreach (GameObject go in btnColor)
            {
                go.SetActive(false);
            }
        }

    }

    private void AddListener()
    {
        buildingBtn.onClick.AddListener(BuildBtn);
        searchBtn.onClick.AddListener(SearchBtn);
        bagBtn.onClick.AddListener(BagBtn);
        enemiesBtn.onClick.AddListener(FriendBtn);
        achieveBtn.onClick.AddListener(AchievementBtn);
        helpBtn.onClick.AddListener(HelpBtn);
        soilderBtn.onClick.AddListener(SoilderBtn);
        nextWeekbtn.onClick.AddListener(NextWeekBtn);
        systemBtn.onClick.AddListener(SystemBtn);
    }

    public void Refresh()
    {
        infoWin.Refresh(GameManager.data.attribute);
        timeTxt.text = string.Format("{0}年{1}月{2}周", GameManager.data.year, GameManager.data.month, GameManager.data.weak);

        // Both list windows are rebuilt from scratch each time, so their items match the current
        // heroes and enemies.
        friendWindow.Refresh();
        heroWindow.Refresh();
    }

    public void RefreshButton()
    {
        //按钮开关
        buildingBtn.gameObject.SetActive(GameManager.data.btns.build);
        searchBtn.gameObject.SetActive(GameManager.data.btns.search);
        // The bag button follows the skill flag, the enemies button follows the friend flag and
        // the soldier button follows the hero flag. The hero and friend windows share those same
        // flags.
        bagBtn.gameObject.SetActive(GameManager.data.btns.skill);
        enemiesBtn.gameObject.SetActive(GameManager.data.btns.friend);
        soilderBtn.gameObject.SetActive(GameManager.data.btns.hero);
        achieveBtn.gameObject.SetActive(GameManager.data.btns.achievement);
        helpBtn.gameObject.SetActive(GameManager.data.btns.help);
        systemBtn.gameObject.SetActive(GameManager.data.btns.system);
        heroWindow.gameObject.SetActive(GameManager.data.btns.hero);
        friendWindow.gameObject.SetActive(GameManager.data.btns.friend);


        //红点
        if (!GameManager.data.storySave.btnLook_building)
        {
            // Red dots are only switched on here, for each button whose seen flag is still false;
            // the click handlers switch them off.
            redDot_build.SetActive(true);
        }
        if (!GameManager.data.storySave.btnLook_soilder)
        {
            redDot_soilder.SetActive(true);
        }
        if (!GameManager.data.storySave.btnLook_friend)
        {
            redDot_friend.SetActive(true);
        }
        if (!GameManager.data.storySave.btnLook_search)
        {
            redDot_search.SetActive(true);
        }
        if (!GameManager.data.storySave.btnLook_sys)
        {
            redDot_sys.SetActive(true);
        }
        if (!GameManager.data.storySave.btnLook_bag)
        {
            redDot_bag.SetActive(true);
        }
        if (!GameManager.data.storySave.btnLook_achieve)
        {
            redDot_achieve.SetActive(true);
        }
        if (!GameManager.data.storySave.btnLook_help)
        {
            redDot_hep.SetActive(true);
        }
        if (!GameManager.data.storySave.btnLook_next)
        {
            redDot_next.SetActive(true);
        }

    }

    public void NextWeekBtn()
    {
        // The red dot doubles as the unseen state, so the seen flag is saved only on the first
        // click, while the dot is still showing.
        if (this.redDot_next.activeSelf)
        {
            this.redDot_next.SetActive(false);
            GameManager.data.storySave.btnLook_next = true;
        }

        // The week advances first so that the analytics level and the Refresh below both use the
        // new date.
        GameManager.NextWeek();
        TapDB.setUser(GameManager.data.uid);
        TapDB.setName(GameManager.data.name);
        // The level packs the date as year*10000 + month*100 + week; for example, year 2, month 3,
        // week 4 gives 20304.
        TapDB.setLevel(GameManager.data.year * 10000 + (GameManager.data.month * 100 + GameManager.data.weak));
        Refresh();
    }

    public void BuildBtn()
    {
        if (this.redDot_build.activeSelf)
        {
            this.redDot_build.SetActive(false);
            GameManager.data.storySave.btnLook_building = true;
        }

        UIManager.ShowPanel(PanelType.buildingPanel, GameManager.data.buildings);
    }
    public void FriendBtn()
    {
        if (this.redDot_friend.activeSelf)
        {
            this.redDot_friend.SetActive(false);
            GameManager.data.storySave.btnLook_friend = true;
        }
        // The enemies button opens the friend panel with the enemy list.
        UIManager.ShowPanel(PanelType.friendPanel, GameManager.data.enemies);
    }
    public void SearchBtn()
    {
        if (this.redDot_search.activeSelf)
        {
            this.redDot_search.SetActive(false);
            GameManager.data.storySave.btnLook_search = true;
        }
        // The search panel is given the hero list.
        UIManager.ShowPanel(PanelType.searchPanel, GameManager.data.heros);
    }
    public void BagBtn()
    {
        if (redDot_bag.activeSelf)
        {
            redDot_bag.SetActive(false);
            GameManager.data.storySave.btnLook_bag = true;
        }
        UIManager.ShowPanel(PanelType.bagPanel, GameManager.data.skills);
    }
    public void SystemBtn()
    {
        if (redDot_sys.activeSelf)
        {
            redDot_sys.SetActive(false);
            GameManager.data.storySave.btnLook_sys = true;
        }
        UIManager.ShowPanel(PanelType.systemPanel, null);
    }
    public void SoilderBtn()
    {
        if (redDot_soilder.activeSelf)
        {
            redDot_soilder.SetActive(false);
            GameManager.data.storySave.btnLook_soilder = true;
        }
        UIManager.ShowPanel(PanelType.soilderPanel, GameManager.data.heros);
    }
    public void HelpBtn()
    {
        if (redDot_hep.activeSelf)
        {
            redDot_hep.SetActive(false);
            GameManager.data.storySave.btnLook_help = true;
        }
        // Help shows only a system popup and opens no panel.
        UIManager.ShowPop(new PopData(true, "系统", "开发中\n觉得介款游戏好玩，可以关注微信公众号“示例游戏社”免费获取激活码和其他更多信息哦~~", "admin", PopType.system, null, "好的吧", "不了", null));
    }
    public void AchievementBtn()
    {
        if (redDot_achieve.activeSelf)
        {
            redDot_achieve.SetActive(false);
            GameManager.data.storySave.btnLook_achieve = true;
        }
        // Achievement shows the same system popup as Help.
        UIManager.ShowPop(new PopData(true, "系统", "开发中\n觉得介款游戏好玩，可以关注微信公众号“示例游戏社”免费获取激活码和其他更多信息哦~~", "admin", PopType.system, null, "好的吧", "不了", null));
    }

    #endregion
    #region 野外搜索
    public void ReadBattleData()
    {

        // Any value left in BattleOverBridgeData is read as a string, which is null if it is not
        // one. It is shown once as a popup from the current reporter hero, then cleared so that a
        // later call does not repeat it.
        if (GameManager.BattleOverBridgeData != null)
        {
            string dialog = GameManager.BattleOverBridgeData as string;
            UIManager.ShowPop(new PopData(true, GameManager.data.currentReporterHero.Name, dialog, GameManager.data.currentReporterHero.id, PopType.hero, null, "好的吧", "不了", null));
            GameManager.BattleOverBridgeData = null;
        }

    }
    #endregion 
}
