/*
 * Holds shared helpers for save files, number display, message records, and turning config or
 * attribute data into game data and rewards. Save writes GameManager.data with BinaryFormatter to
 * a single file under the persistent data path, and Load and CheckSave use that same path. When no
 * file exists, Load builds a fresh game through LoadNew, which takes the starting hero, enemy and
 * seven buildings from ConfigData. The reward helpers hand their totals to GameManager.SetReward.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;

public partial class Util
{

    /// <summary>
    /// Instantiates the Gap prefab from the panel folder, which starts calling the given action
    /// after one second, and plays the gap sound effect.
    /// </summary>
    public static void LoadGap(System.Action ac)
    {
        GameObject go = GameObject.Instantiate(Resources.Load<GameObject>(Const.panelFloder + "Gap"));
        Gap gap = go.GetComponent<Gap>();
        gap.Init(ac);
        AudioManager.Instance.PlayEfm("gap");
    }

    public static string GetNum(int num)
    {
        int a = 0;
        int b = 0;
        // Only values above 10000 are shortened to units of ten thousand with two truncated
        // decimals. For example, 123456 gives a=12 and b=34, so the text is 12.34万, while 10000
        // itself prints as 10000.
        if (num > 10000)
        {
            a = num / 10000;
            b = (num % 10000) / 100;
            return a + "." + b.ToString("00") + "万";
        }
        return num.ToString() ;
    }

    /// <summary>
    /// Stamps a message with the save's current year, month and week.
    /// </summary>
    public static MessageData GetMsgData(string content, string iconName)
    {
        return new MessageData()
        {
            year = GameManager.data.year,
            month = GameManager.data.month,
            week = GameManager.data.weak,
            content = content,
            iconName = iconName,
        };
    }
    public static AttributeData GetGailvAttribute(int num,int random,int gailv)
    {
        AttributeData data = new AttributeData();
        return data;
    }

    /// <summary>
    /// Overwrites the save file each time, because File.Create truncates any earlier content.
    /// </summary>
    public static void Save()
    {
        BinaryFormatter bf = new BinaryFormatter();
        using (FileStream file = File.Create(Application.persistentDataPath + "\\papertribe"))
        {
            bf.Serialize(file, GameManager.data);
        }

        if (File.Exists(Application.persistentDataPath + "\\papertribe")) { Debug.Log("save ok ");}
    }

    /// <summary>
    /// Treats the config values for population, food and meat as percentages of the player's
    /// current amounts and writes the results back into the same object. For example, with 450
    /// people a population of 20 becomes 90. The cast truncates toward zero, and other fields are
    /// returned unchanged.
    /// </summary>
    public static AttributeData DealConfig(AttributeData d)
    {
        //先把配置的数值转换为百分比
        d.population = (int)(GameManager.data.attribute.population * (d.population / 100f));
        d.food = (int)(GameManager.data.attribute.food * (d.food / 100f));
        d.meat = (int)(GameManager.data.attribute.meat * (d.meat / 100f));

        return d;
    }

    /// <summary>
    /// Copies one level's texts, upgrade costs and outputs from the config building table into a
    /// new building record, which is locked by default. MainPage.Init unlocks the tt building
    /// afterwards.
    /// </summary>
    public static BuildingData GetBuildingData(string id, int lv,string name="")
    {
        BuildingDetailData data = ConfigData.GetBuildingUpData(id, lv);
        BuildingData d = new BuildingData()
        {
            introduction = data.thisIntro,
            NextFunc = data.nextIntro,

            nextLevelCostCoin = data.nCoin,
            nextLevelCostFood = data.nFood,
            nextLevelCostMeat = data.nMeat,
            nextNeedPeople = data.nPeople,
            nextNeedXdl = data.nXdl,
            rewardCoin = data.oCoin,
            rewardFood = data.oFood,
            rewardMeat = data.oMeat,
            isLock = true,
            id = id,
            Lv = lv,
            Name = name,
            shortIntro = data.shortIntro,
            funcIntro  = data.funcIntro,
            func = data.funStr
        };
        return d;
    }

    /// <summary>
    /// Turns attribute amounts into one reward, including hire cards, and applies it through
    /// GameManager.SetReward.
    /// </summary>
    public static void AttributeToReward(AttributeData d)
    {
        RewardData reward = new RewardData()
        {
            food = d.food,
            meat = d.meat,
            fruit = d.fruit,
            people = d.population,
            police = d.police,
            health = d.health,
            hireCard = d.hireCard,
        };
        GameManager.SetReward(reward);
    }

    /// <summary>
    /// Works like AttributeToReward but does not set hireCard on the reward.
    /// </summary>
    public static void AttributeToRewardBad(AttributeData d)
    {
        RewardData reward = new RewardData()
        {
            food = d.food,
            meat = d.meat,
            fruit = d.fruit,
            people = d.population,
            police = d.police,
            health = d.health,
        };
        GameManager.SetReward(reward);
    }

    /// <summary>
    /// Deserializes the save file when one exists. Otherwise it returns a new game from LoadNew
    /// without writing it; MainPage.Init calls Save afterwards.
    /// </summary>
    public static PlayerData Load(string name)
    {
        if (File.Exists(Application.persistentDataPath + "\\papertribe"))
        {
            BinaryFormatter bf = new BinaryFormatter();
            PlayerData output;
            using (FileStream file = File.Open(Application.persistentDataPath + "\\papertribe", FileMode.Open))
            {
                // A file that does not deserialize to a PlayerData throws here.
                output = (PlayerData)bf.Deserialize(file);
            }
            Debug.Log("load ok");
            return output;
        }
        else
        {
            return LoadNew();
        }
    }

    /// <summary>
    /// Returns true when the save file exists at the path that Save and Load use.
    /// </summary>
    public static bool CheckSave()
    {
        if (File.Exists(Application.persistentDataPath + "\\papertribe"))
        {
            return true;
        }
        return false;
    }

    static PlayerData LoadNew()
    {
        // The uid joins the current date and time, to the second, with GameManager.bridgeData,
        // which is also used as the player name.
        PlayerData data = new PlayerData()
        {
            uid = ($"{DateTime.Now.Year}.{DateTime.Now.Month}.{DateTime.Now.Day}.{DateTime.Now.Hour}.{DateTime.Now.Minute}.{DateTime.Now.Second}"+GameManager.bridgeData),
            currentReporterHero = ConfigData.GetHero("hupang"),
            storySave = new StorySaveData(),
            btns = new ButtonData()
            {
                achievement = false,
                build = false,
                search = false,
                skill = false,
                system = true,
                friend = false,
                help = false,
                hero = false

            },
            isColor = false,
            bgm =true,
            efm  = true,
            month = 1,
            weak =1,
            year = 1,
            attribute = new AttributeData()
            {
                food = 708888888,
                food_income =0,
                fruit = 708888888,
                fruit_income = 10,
                meat = 708888888,
                meat_income = 0,
                luck = 70,
                soilder = 0,
                population = 450,
                prestige = 0,
                population_income = 10,
                police = 100,
                health = 80,
                XingDongLi = 70888888,
                XingDongLiMax = 70888888,
                hireCard = 10,
            },
            skills = new List<SkillData>(),
            enemies = new List<EnemyData>(),
            name = GameManager.bridgeData
        };

        // The starting enemy srz1 begins at relationship 60, which FriendWindowItem colours with
        // c3.
        EnemyData d = ConfigData.GetEnemy("srz1") ;
        d.relationshipValue = 60;
        data.enemies.Add(d);

        data.heros = new List<HeroData>()
        { ConfigData.GetHero("hupang")};
        // Creates seven level-1 buildings, all locked until unlocked elsewhere, such as tt in
        // MainPage.Init.
        data.buildings = new List<BuildingData>() {
         GetBuildingData("tt",1,"图腾"),
         GetBuildingData("nt",1,"农田"),
         GetBuildingData("ji",1,"养鸡场"),
         GetBuildingData("gy",1,"果园"),
         GetBuildingData("ya",1,"养鸭场"),
         GetBuildingData("zhu",1,"养猪场"),
         GetBuildingData("yang",1,"养羊场"),};
        return data;
    }

    /// <summary>
    /// Builds an alternative starting save with every button and building unlocked, colour mode on,
    /// large stocks, all config enemies and a hero capacity of 10000.
    /// </summary>
    static PlayerData LoadTST()
    {
        PlayerData data = new PlayerData()
        {
            currentReporterHero = ConfigData.GetHero("hupang"),
            storySave = new StorySaveData(),
            btns = new ButtonData()
            {
                achievement = true,
                build = true,
                search = true,
                skill = true,
                system = true,
                friend = true,
                help = true,
                hero = true

            },
            isColor = true,
            bgm = true,
            efm = true,
            month = 1,
            weak = 1,
            year = 1,
            attribute = new AttributeData()
            {
                food = 88880,
                food_income = 2323230,
                fruit = 888830,
                fruit_income = 3232320,
                meat = 88880,
                meat_income = 333220,
                luck = 0,
                soilder = 0,
                population = 85480,
                prestige = 0,
                population_income = 10,
                police = 80,
                health = 80,
                XingDongLi = 0,
                XingDongLiMax = 2007,
                hireCard = 8880,
            },
            skills = new List<SkillData>(),
            enemies = new List<EnemyData>(),
            name = "测试"
        };

        ConfigData.GetEnemy("srz1").relationshipValue = 60;
        data.enemies = ConfigData.enemies;

        data.heros = new List<HeroData>();
        data.heros.Add(ConfigData.GetHero("hupang"));
        data.buildings = new List<BuildingData>();
        data.buildings.Add(GetBuildingData("tt", 1, "图腾"));
        data.buildings.Add( GetBuildingData("nt", 1, "农田"));
        data.buildings.Add( GetBuildingData("ji", 1, "养鸡场"));
        data.buildings.Add( GetBuildingData("gy", 1, "果园"));
        data.buildings.Add( GetBuildingData("ya", 1, "养鸭场"));
        data.buildings.Add( GetBuildingData("zhu", 1, "养猪场"));
        data.buildings.Add( GetBuildingData("yang", 1, "养羊场"));

        foreach (BuildingData b in data.buildings)
        {
            b.isLock = false;
        }
        foreach (HeroData h in data.heros)
        {
            h.maxHp = 10000;
        }
        return data;
    }
}   
