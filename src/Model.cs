using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class Model
{

}

/// <summary>
/// 玩家数据
/// </summary>
[Serializable]
public class PlayerData
{
    /// <summary>
    /// Root save record; bgm and efm toggle music and sound effects.
    /// </summary>
    public bool bgm;
    public bool efm;
    public StorySaveData storySave;
    /// <summary>
    /// 是否是新开始
    /// </summary>
    public bool newStart;
    /// <summary>
    /// 当前汇报的英雄
    /// </summary>
    public HeroData currentReporterHero;
    /// <summary>
    /// 画面颜色
    /// </summary>
    public bool isColor;
    /// <summary>
    /// 是否锁定宏观
    /// </summary>
    public bool lockColorActived;
    /// <summary>
    /// 是否激活加速时间
    /// </summary>
    public bool speedActived;
    /// <summary>
    /// 年
    /// </summary>
    public int year;
    /// <summary>
    /// 月
    /// </summary>
    public int month;
    /// <summary>
    /// 周
    /// </summary>
    public int weak;

    /// <summary>
    /// 角色名
    /// </summary>
    public string name;
    /// <summary>
    /// 唯一标识
    /// </summary>
    public string uid;
    /// <summary>
    /// 城市属性
    /// </summary>
    public AttributeData attribute;
    /// <summary>
    /// 学会的技能
    /// </summary>
    public List<SkillData> skills;

    public List<BuildingData> buildings;

    public List<HeroData> heros;

    public List<EnemyData> enemies;


    //按钮显示逻辑控制
    public ButtonData btns;


    //重要状态
    //本月英雄抽取次数
    public int heroTimes;

    //本月技能抽取次数
    public int skillTimes;

    //普通抽取英雄的数量
    public int searchNormalTimes;


}

/// <summary>
/// Story progress flags, one bool per tutorial step or one-time story beat, saved with the player.
/// </summary>
[Serializable]
public class StorySaveData
{
    public bool btnLook_building;

    public bool btnLook_next;

    public bool btnLook_soilder;

    public bool btnLook_friend;

    public bool btnLook_search;

    public bool btnLook_bag;

    public bool btnLook_sys;

    public bool btnLook_achieve;
    public bool btnLook_help;

    public bool tt;
    public bool nt;
    public bool ji;
    public bool ntji;
    public bool tt3;

    public bool r500;
    public bool r1000;

    public bool send1;
    public bool send2;
    public bool send3;
    public bool send4;
}

/// <summary>
/// 各个功能按钮状态
/// </summary>
[Serializable]
public class ButtonData
{
    /// <summary>
    /// 建造物图标
    /// </summary>
    public bool build;
    /// <summary>
    /// 体系图标
    /// </summary>
    public bool system;
    /// <summary>
    /// 部队图标
    /// </summary>
    public bool hero;

    /// <summary>
    /// 搜索图标
    /// </summary>
    public bool search;

    /// <summary>
    /// 出征
    /// </summary>
    public bool help;

    /// <summary>
    /// 朋友
    /// </summary>
    public bool friend;

    /// <summary>
    /// 成就
    /// </summary>
    public bool achievement;

    /// <summary>
    /// 战法
    /// </summary>
    public bool skill;
}

/// <summary>
/// 城市属性
/// </summary>
[Serializable]
public class AttributeData
{
    /// <summary>
    /// 行动力
    /// </summary>
    public int XingDongLi;
    /// <summary>
    /// 行动力上限
    /// </summary>
    public int XingDongLiMax;
    /// <summary>
    /// 部队点数
    /// </summary>
    public int soilder;
    /// <summary>
    /// 声望
    /// </summary>
    public int prestige;
    /// <summary>
    /// 人口
    /// </summary>
    public int population;
    /// <summary>
    /// 运气
    /// </summary>
    public int luck;
    /// <summary>
    /// 治安
    /// </summary>
    public int police;
    /// <summary>
    /// 健康
    /// </summary>
    public int health;

    /// <summary>
    /// 果实
    /// </summary>
    public int fruit;
    /// <summary>
    /// 食物
    /// </summary>
    public int food;
    /// <summary>
    /// 肉类
    /// </summary>
    public int meat;

    /// <summary>
    /// 部落令牌
    /// </summary>
    public int hireCard;
    /// <summary>
    /// 人口收入
    /// </summary>
    public int population_income;
    /// <summary>
    /// 部队收入
    /// </summary>
    public int soilder_income;
    /// <summary>
    /// 果实收入
    /// </summary>
    public int fruit_income;
    /// <summary>
    /// 食物收入
    /// </summary>
    public int food_income;

    /// <summary>
    /// 肉类收入
    /// </summary>
    public int meat_income;
}

/// <summary>
/// Runtime state of one building; the next-level costs mirror the BuildingDetailData row for the
/// current Lv.
/// </summary>
[Serializable]
public class BuildingData
{
    public string NextFunc;
    public string id;
    /// <summary>
    /// 商店
    /// </summary>
    public string Name;

    /// <summary>
    /// 市场发展贸易，每个周给城市金钱+20
    /// </summary>
    public string introduction;
    /// <summary>
    /// 34.12.33
    /// </summary>
    public string func;
    //对应表格名
    public string shortIntro;
    public string funcIntro;
    /// <summary>
    /// 等级 自带
    /// </summary>
    public int Lv;

    /// <summary>
    /// 捡垃圾 可以给果实
    /// </summary>
    public int rewardCoin;
    /// <summary>
    /// 杀小动物，给肉
    /// </summary>
    public int rewardMeat;
    /// <summary>
    /// 捡野菜
    /// </summary>
    public int rewardFood;
    /// <summary>
    /// 升级需要的东西
    /// </summary>
    public int nextLevelCostMeat;
    public int nextLevelCostCoin;
    public int nextLevelCostFood;
    public int nextNeedPeople;
    public int nextNeedXdl;

    /// <summary>
    /// 是否已经解锁
    /// </summary>
    public bool isLock;

    public bool looked;
    public bool uped;
    /// <summary>
    /// 是否已经执行过了建筑物功能
    /// </summary>
    public bool isDoFunc;
}

[Serializable]
public class BuildingConfigData
{
    public string id;
    public string Name;
    public List<BuildingDetailData> datas;

}

/// <summary>
/// One level row of a building config: n-prefixed fields are costs to reach the next level,
/// o-prefixed fields are weekly yields at this level.
/// </summary>
[Serializable]
public class BuildingDetailData
{
    public int lv;
    /// <summary>
    /// 下一级需要的肉
    /// </summary>
    public int nMeat;

    /// <summary>
    /// 下一级需要的人口
    /// </summary>
    public int nPeople;
    /// <summary>
    /// 下一级需要的钱
    /// </summary>
    public int nCoin;
    /// <summary>
    /// 下一级需要的食物
    /// </summary>
    public int nFood;
    /// <summary>
    /// 下一级需要的行动力
    /// </summary>
    public int nXdl;
    /// <summary>
    /// 当前周可以获得的钱
    /// </summary>
    public int oCoin;
    /// <summary>
    /// 当前周可以获得的食物
    /// </summary>
    public int oFood;
    /// <summary>
    /// 当前周可以获得的肉
    /// </summary>
    public int oMeat;
    /// <summary>
    /// 当前等级的说明
    /// </summary>
    public string thisIntro;
    /// <summary>
    /// 下一级的说明
    /// </summary>
    public string nextIntro;
    public string shortIntro;
    public string funStr;
    public string funcIntro;

}

/// <summary>
/// A hero's saved state; id also names the icon under the hero icon folder, as used by Pop and
/// SearchHeroItem.
/// </summary>
[Serializable]
public class HeroData
{
    public int currentChatIndex;
    /// <summary>
    /// 英雄特训经验
    /// </summary>
    public int exp;
    /// <summary>
    /// 引用的id 和图片资源id一致
    /// </summary>
    public string id;
    public string Name;
    /// <summary>
    /// 等级
    /// </summary>
    public int Lv;
    /// <summary>
    /// 星级
    /// </summary>
    public int Star;
    public string introduce;
    /// <summary>
    /// 攻击值
    /// </summary>
    public int attack;
    /// <summary>
    /// 生命
    /// </summary>
    public int hp;
    public int maxHp;
    /// <summary>
    /// 智力
    /// </summary>
    public int smart;
    /// <summary>
    /// 防御值
    /// </summary>
    public int def;

    public int speed;
    /// <summary>
    /// 攻击加成
    /// </summary>
    public int atkAc;

    /// <summary>
    /// 生命加成
    /// </summary>
    public int hpAc;

    /// <summary>
    /// 智力加成
    /// </summary>
    public int smartAc;

    /// <summary>
    /// 防御力加成
    /// </summary>


    public int defAc;
    /// <summary>
    /// 速度加成
    /// </summary>


    public int speedAc;
    /// <summary>
    /// 技能1
    /// </summary>
    public SkillData skill_1;
    /// <summary>
    /// 技能2
    /// </summary>
    public SkillData skill_2;
    /// <summary>
    /// 技能3
    /// </summary>
    public SkillData skill_3;
    public int dotIndex;
    public bool trained;
    public bool talked;
    public bool isSearched;
}

[Serializable]
public class HeroUpData
{
    public int lv;
    /// <summary>
    /// 当前的英雄等级上限所需
    /// </summary>
    public int hp;
    /// <summary>
    /// 经验
    /// </summary>
    public int exp;
}

/// <summary>
/// A skill's stats and flags; id doubles as the icon name.
/// </summary>
[Serializable]
public class SkillData
{
    /// <summary>
    /// 技能名
    /// </summary>
    public string Name;
    public string introduction;
    /// <summary>
    /// 唯一id icon同样
    /// </summary>
    public string id;

    public bool isLock;

    public SkillType type;
    /// <summary>
    /// 攻击 伤害
    /// </summary>
    public int atk;
    /// <summary>
    /// 1级防御防御
    /// </summary>
    public int def;
    /// <summary>
    /// 生命
    /// </summary>
    public int hp;
    /// <summary>
    /// 智力
    /// </summary>
    public int smrt;
    /// <summary>
    /// 运气
    /// </summary>
    public int luck;

    public int thisX;

    public int thisY;

    public bool isDizzy;

    public int gailv;

    public string picId;

    public string belong;

    public bool isHeroEnter;
}

/// <summary>
/// A rival tribe with its own attributes; disposition values are 1 good, 2 neutral, 3 evil.
/// </summary>
[Serializable]
public class EnemyData
{
    public string introduction;
    public string id;
    /// <summary>
    /// 敌人等级
    /// </summary>
    public int lv;
    /// <summary>
    /// 敌人名字
    /// </summary>
    public string Name;
    /// <summary>
    /// 是否已经被征服
    /// </summary>
    public bool isOvercomed;
    /// <summary>
    /// 和自己的关系值
    /// </summary>
    public int relationshipValue;
    /// <summary>
    /// 该目标自己的属性
    /// </summary>
    public AttributeData attribute;

    public List<DotData> heros;
    /// <summary>
    /// 性格 1善良 2中立 3 邪恶
    /// </summary>
    public int disposition;

    public bool isInteracted;
}

/// <summary>
/// Dialog contents; UnityAction fields are not serialized by Unity, so callbacks never persist in
/// saves.
/// </summary>
[Serializable]
public class PopData
{
    public string heroId;

    public bool isTip;

    public string Name;

    public string content;

    public PopType type;

    public string okString;

    public string cancelString;

    public UnityAction okCall;

    public UnityAction cancelCall;

    /// <summary>
    /// The constructor does not set this; callers assign it afterwards when chaining dialogs.
    /// </summary>
    public UnityAction nextNodeCall;

    /// <summary>
    /// id picks the icon file within the folder chosen by tp; button labels default to Chinese
    /// text.
    /// </summary>
    public PopData(bool isTip, string name, string content, string id, PopType tp, UnityAction _okCall = null, string ok = "好的吧", string cancel = "不了", UnityAction _cancelCall = null)
    {
        heroId = id;
        this.isTip = isTip;
        Name = name;
        this.content = content;
        type = tp;
        okString = ok;
        cancelString = cancel;
        okCall = _okCall;
        cancelCall = _cancelCall;
    }
}

[Serializable]
public class DialogData
{
    public int id;
    public int year;
    public int month;
    public int day;
    public List<PopData> data;
    public RewardData reward;
    public UnityAction nextFunc;
}

[Serializable]
public class ChatData
{
    public string content;
    public string answer;
    public string iconPath;
}

[Serializable]
public class AChatData
{
    public string hero;
    public string friend;
    public int id;
    public List<ChatData> data;
}

[Serializable]
public class AHeroChatData
{
    public string heroId;
    public List<AChatData> datas;
}

/// <summary>
/// A weekly random event: gailv is its chance, with rewards for accepting and badReward for
/// declining.
/// </summary>
[Serializable]
public class WeekListData
{
    public string id;
    public int gailv;
    public weekType type;
    public bool isReadOnly;
    public bool idNeedFood;
    public int year;
    public int month;
    public int week;
    public AttributeData reward;
    public AttributeData badReward;
    public string content;
    public string okStr;
    public string cancelStr;
    public string okChoice;
    public string cancelChoice;
    public HeroUp heroUp;
    public string hero;
    public string enemy;

    public enum HeroUp
    {
        atk = 0,
        def = 1,
        smrt = 2,
        luck = 3,
    }
}

/// <summary>
/// A reward bundle: empty hero, skill or enemy strings presumably grant nothing.
/// </summary>
[Serializable]
public class RewardData
{
    public string hero;
    public string skill;
    public int food;
    public int meat;
    public int fruit;
    public string enemy;
    public int people;
    public int police;
    public int health;
    public int luck;
    public int xdl;
    public int hireCard;
}

[Serializable]
public class StoryData
{
    public string id;
    public int y;
    public int m;
    public int w;
    public string[] strs;
}
