/*
 * Lists the configured heroes the player does not own yet and recruits one on click. Refresh
 * destroys the rows it made last time and rebuilds the list. Search spends one hire card and shows
 * a two-second waiting panel. When it completes, it adds the hero, shows the reward panel and
 * rebuilds this list, so the new hero drops out.
 */
using System.Collections.Generic;
using UnityEngine;

public class SearchPanel : PanelBase
{
    public GameObject item;
    public GameObject container;

    /// <summary>
    /// Rows from the last Refresh, destroyed before rebuilding so they don't pile up.
    /// </summary>
    List<GameObject> pool = new List<GameObject>();

    public override void Refresh(object data)
    {
        base.Refresh(data);
        foreach (GameObject go in pool)
        {
            Destroy(go);
        }
        pool = new List<GameObject>();

        //只列出还没有的英雄
        List<HeroData> mine = data as List<HeroData>;
        foreach (HeroData h in ConfigData.heros)
        {
            // Compared by id: any owned hero with the same id hides the entry.
            if (mine.Exists(m => m.id == h.id))
            {
                continue;
            }
            GameObject go = Instantiate(item, container.transform);
            go.SetActive(true);
            go.GetComponent<SearchHeroItem>().Init(h, () => Search(h));
            pool.Add(go);
        }
    }

    /// <summary>
    /// 花一个部落令牌，等待之后英雄加入
    /// </summary>
    void Search(HeroData h)
    {
        if (GameManager.data.attribute.hireCard < 1)
        {
            UIManager.ShowPop(new PopData(true, GameManager.data.currentReporterHero.Name, "没有部落令牌了，无法招募",
                GameManager.data.currentReporterHero.id, PopType.hero, null, "好的吧", "不了", null));
            return;
        }
        // The card is spent before the wait, as a reward of -1.
        GameManager.SetReward(new RewardData() { hireCard = -1 });

        UIManager.ShowPanel(PanelType.WaitingPanel, new WaitingData()
        {
            time = 2f,
            Name = "招募中",
            content = "正在寻找" + h.Name + "...",
            onComplete = () =>
            {
                GameManager.SetReward(new RewardData() { hero = h.id });
                GameObject go = Instantiate(Resources.Load<GameObject>(Const.panelFloder + "RewardHeroPanel"));
                // The reward panel shows the hero's first skill.
                go.GetComponent<RewardHeroPanel>().Init(Const.heroIconFloderPath + h.id, h.Name, h.Star,
                    Const.skillIconFlolderPath + h.skill_1.id, h.skill_1.Name, h.skill_1.introduction);
                MainPage.Instance.heroWindow.Refresh();
                //面板可能已经关掉了
                if (this != null)
                {
                    // Unity's overloaded equality makes a destroyed panel compare equal to null,
                    // so the rebuild is skipped once the panel is closed.
                    Refresh(GameManager.data.heros);
                }
            }
        });
    }
}
