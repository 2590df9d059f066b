/*
 * Holds the save data and the objects passed between scenes as static fields, and plays out the
 * weekly turn. NextWeek advances the calendar and adds building and fixed income. It subtracts
 * upkeep, adjusts population and health, posts a message, opens and unlocks this week's stories,
 * refreshes the main page buttons and saves. SetReward adds signed amounts to the attributes.
 * CancelSkill moves a hero's learned skill back into the bag.
 */
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// 跨场景共享的全局数据
/// </summary>
public class GameManager
{
    public static PlayerData data = new PlayerData();

    //主页消息，切场景后保留
    public static List<MessageData> msgCache = new List<MessageData>();

    //开始前输入的部落名
    public static string bridgeData;

    //战斗结算文字
    public static object BattleOverBridgeData;

    //出征的敌人 EnemyData
    public static object enemyBridgeData;

    //出征的阵容 List<DotData>
    public static object meBridgeData;

    /// <summary>
    /// 下一周：日期、收入、消耗、人口，本周剧情解锁按钮，存档
    /// </summary>
    public static void NextWeek()
    {
        AttributeData a = data.attribute;
        //部队人数
        int army = 0;
        foreach (HeroData h in data.heros)
        {
            army += h.hp;
        }

        // Four weeks make a month and twelve months a year: week 4 of month 12 rolls over to week
        // 1 of month 1 of the next year.
        data.weak++;
        if (data.weak > 4)
        {
            data.weak = 1;
            data.month++;
        }
        if (data.month > 12)
        {
            data.month = 1;
            data.year++;
        }

        // Kept so the message reports this week's net change, measured after starvation clamps
        // food or meat to zero.
        int oldFood = a.food;
        int oldMeat = a.meat;
        foreach (BuildingData b in data.buildings)
        {
            // Only unlocked buildings produce.
            if (!b.isLock)
            {
                a.fruit += b.rewardCoin;
                a.food += b.rewardFood;
                a.meat += b.rewardMeat;
            }
        }
        a.fruit += a.fruit_income;
        //消耗和信息框显示的一致
        a.food += a.food_income - (a.population + army);
        // Integer division: population 50 and army 30 cost 5 + 6 = 11 meat before income.
        a.meat += a.meat_income - (a.population / 10 + army / 5);

        //粮食不够饿死人，健康越低死得越多
        if (a.food < 0)
        {
            // Deaths are the shortfall scaled by missing health. Food at -40 with health 70 kills
            // 40 * 30 / 100 = 12; at health 100 nobody dies. The long cast keeps the product from
            // overflowing int before the division.
            a.population -= (int)((long)-a.food * (100 - a.health) / 100);
            a.food = 0;
        }
        //肉不够健康下降
        if (a.meat < 0)
        {
            // Each week short of meat costs 5 health, never going below 0.
            a.health -= 5;
            if (a.health < 0)
            {
                a.health = 0;
            }
            a.meat = 0;
        }
        //健康60以上人口增长，反之减少
        if (a.health >= 60)
        {
            a.population += a.population_income;
        }
        else
        {
            a.population -= a.population_income;
        }
        if (a.population < 0)
        {
            a.population = 0;
        }
        // Action points refill to their maximum every week.
        a.XingDongLi = a.XingDongLiMax;

        // The format puts a sign on non-zero values: +12, -5 or 0. This needs currentReporterHero
        // to be set.
        MainPageMsgWindow.Instance.Add(Util.GetMsgData(string.Format("本周粮食{0:+#;-#;0}，肉{1:+#;-#;0}", a.food - oldFood, a.meat - oldMeat),
            data.currentReporterHero.id));

        //本周剧情，id即要打开的按钮
        foreach (StoryData s in ConfigData.stories)
        {
            if (s.y == data.year && s.m == data.month && s.w == data.weak)
            {
                UIManager.ShowPanel(PanelType.storyPanel, s);
                // Reflection looks up a public field of ButtonData named by the story id and sets
                // it true on data.btns. An id with no such field still shows the story but unlocks
                // nothing.
                FieldInfo btn = typeof(ButtonData).GetField(s.id);
                if (btn != null)
                {
                    btn.SetValue(data.btns, true);
                }
            }
        }
        // Runs after the flags are set, so the main page shows the newly unlocked buttons.
        MainPage.Instance.RefreshButton();

        // Saving last stores the date, resources and unlocked buttons together.
        Util.Save();
    }

    /// <summary>
    /// 奖励（负数即消耗）加到对应属性上，hero不为空时获得该英雄
    /// </summary>
    public static void SetReward(RewardData r)
    {
        AttributeData a = data.attribute;
        a.population += r.people;
        a.XingDongLi += r.xdl;
        a.fruit += r.fruit;
        a.food += r.food;
        a.meat += r.meat;
        a.police += r.police;
        a.health += r.health;
        a.luck += r.luck;
        a.hireCard += r.hireCard;
        // The hero added is the config table's own object, so the roster and ConfigData.heros
        // share it. An unknown id adds null.
        if (!string.IsNullOrEmpty(r.hero))
        {
            data.heros.Add(ConfigData.GetHero(r.hero));
        }
        // InfoWindow is built only in the main scene, so elsewhere there may be nothing to
        // refresh.
        if (InfoWindow.Instance != null)
        {
            InfoWindow.Instance.Refresh(a);
        }
    }

    /// <summary>
    /// 英雄忘掉第dotIndex个技能，技能回到背包
    /// </summary>
    public static void CancelSkill(string skillId, string heroId, int dotIndex)
    {
        // If the matching hero's slot is empty, out of range or holds a different skill, the whole
        // call returns without changes.
        foreach (HeroData h in data.heros)
        {
            if (h.id != heroId)
            {
                continue;
            }
            SkillData s = null;
            // Slots are numbered from 1; any other value leaves s null and ends the call.
            switch (dotIndex)
            {
                case 1:
                    s = h.skill_1;
                    break;
                case 2:
                    s = h.skill_2;
                    break;
                case 3:
                    s = h.skill_3;
                    break;
            }
            if (s == null || s.id != skillId)
            {
                return;
            }
            // The slot gets a fresh SkillData rather than null, so it still holds an object after
            // the skill leaves.
            switch (dotIndex)
            {
                case 1:
                    h.skill_1 = new SkillData();
                    break;
                case 2:
                    h.skill_2 = new SkillData();
                    break;
                case 3:
                    h.skill_3 = new SkillData();
                    break;
            }
            // The removed object itself goes to the bag, with isHeroEnter cleared.
            s.isHeroEnter = false;
            data.skills.Add(s);
        }
    }
}
