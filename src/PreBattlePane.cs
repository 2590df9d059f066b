/*
 * Runs the pre-battle setup screen. The player drags hero icons onto grid slots, sees each side's
 * total troops and starts the battle. Init stores the enemy data, sets the static Instance that
 * PreBattle_dot and PreBattle_Icon call into, and builds both sides. SetIn and SetOut keep meData
 * current. StartBattle hands the filled slots and the enemy data to GameManager before loading the
 * battle scene.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class PreBattlePane : PanelBase
{
    public Button goBtn;
    public Button helpBtn;
    public List<DotData> meData;
    public List<PreBattle_dot> eDots;
    public object eData;
    public static PreBattlePane Instance;

    public GameObject heroIcon;//模板克隆
    public GameObject hContainer;
    public Text meTotol, eTotol;
    public override void Init(object data)
    {
        base.Init(data);
        meData = new List<DotData>();
        eData = data;
        // Instance must be set here before any drag on this screen can reach SetIn or SetOut.
        Instance = this;

        // Listeners are cleared first, so running Init again does not stack handlers on the
        // buttons.
        goBtn.onClick.RemoveAllListeners();
        goBtn.onClick.AddListener(StartBattle);

        helpBtn.onClick.RemoveAllListeners();
        helpBtn.onClick.AddListener(() =>
        {
            UIManager.ShowPanel(PanelType.preBattleHelp);
        });

        /*英雄图片呢*/
        InitHero();
        /*敌人图片呢*/
        InitEDots();
    }


    //敌方设置
    void InitEDots()
    {

        // Enemy heroes are matched to slot widgets by grid X and Y; unmatched heroes still count
        // toward the total.
        // With no tribe (PreGame opens the pane with null) there is no enemy to show.
        List<DotData> dots = (eData as EnemyData)?.heros ?? new List<DotData>();
        int total = 0;
        foreach (var d in dots)
        {
            foreach (var obj in eDots)
            {
                if (obj.x == d.X && obj.y == d.Y)
                {

                    /*兵力显示*/
                    if (obj.txt != null)
                    {
                        obj.txt.text = d.data.hp.ToString() + "人";
                    }
                    /*图片显示*/
                    obj.gameObject.GetComponent<RawImage>().texture
                        = Resources.Load<Texture>(Const.heroIconFloderPath + d.data.id);

                    /*查看人物状态反向攻击的逻辑*/
                    obj.gameObject.AddComponent<Button>();
                    // The lambda captures this loop's hero, so each slot opens the detail panel
                    // for its own hero.
                    obj.gameObject.GetComponent<Button>().onClick.AddListener(() =>
                    {

                        UIManager.ShowPanel(PanelType.enemyHero, d.data);
                    });
                }
            }
            total += d.data.hp;
        }
        eTotol.text = "总兵力：" + total;
    }

    void InitHero()
    {
        foreach (HeroData d in GameManager.data.heros)
        {
            // Creates one icon per owned hero, cloned from the template, made visible and then
            // given its hero.
            GameObject container = Instantiate(heroIcon, hContainer.transform);
            container.SetActive(true);
            container.GetComponent<PreBattle_IconImg>().Init(d);
        }
    }

    void StartBattle()
    {
        List<DotData> d = new List<DotData>();
        foreach (var value in meData)
        {
            // Slots emptied by SetOut stay in meData with null data and are skipped here.
            if (value.data != null)
            {
                d.Add(value);
            }

        }

        // With no hero placed, a prompt is shown and no XingDongLi is spent.
        if (d.Count == 0)
        {
            UIManager.ShowPop(new PopData(true, "提示", "请配置将领（拖拽下方头像到上面格子中）", "admin", PopType.system, null, "好的吧", "不了", null));
            return;
        }
        /*初始化体力，减去进入游戏消耗的体力*/
        GameManager.data.attribute.XingDongLi -= 100;
        // These bridge fields carry both sides across the scene load.
        GameManager.enemyBridgeData = eData;
        GameManager.meBridgeData = d;
        Util.LoadGap(() =>
        {
            SceneManager.LoadScene("battle");
        });
    }
    public void SetIn(int x, int y, HeroData _d)
    {
        AudioManager.Instance.PlayEfm("setin");
        // meData keeps one entry per cell. Dropping onto an occupied cell replaces its hero;
        // otherwise a new entry is added.
        foreach (var d in meData)
        {
            if (d.X == x && d.Y == y)
            {
                d.data = _d;
                RefreshTotal();
                return;
            }
        }

        meData.Add(new DotData() { X = x, Y = y, data = _d });

        RefreshTotal();
    }
    // Clears the slot only while it still holds this hero; another hero dropped on it since stays.
    public void SetOut(int x, int y, HeroData _d)
    {
        foreach (var d in meData)
        {
            if (d.X == x && d.Y == y && d.data == _d)
            {
                d.data = null;
            }
        }
        // The emptied entry stays in the list, so a later SetIn on that cell reuses it.
        RefreshTotal();
    }

    void RefreshTotal()
    {
        // The total counts only filled slots. Two slots with 300 and 500 troops plus one emptied
        // slot show 800.
        int total = 0;
        foreach (var d in meData)
        {
            if (d.data != null)
            {
                total += d.data.hp;
            }
        }
        meTotol.text = "总兵力：" + total;
    }
}
