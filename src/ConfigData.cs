/*
 * Loads four JSON tables from Resources/Config into static lists and looks entries up by id. Init
 * must run before any Get method, because the lists stay null until then.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// 配置表，Resources/Config下的json
/// </summary>
public class ConfigData
{
    public static List<HeroData> heros;
    public static List<EnemyData> enemies;
    public static List<BuildingConfigData> buildings;
    public static List<StoryData> stories;

    public static void Init()
    {
        heros = Read<List<HeroData>>("heros");
        enemies = Read<List<EnemyData>>("enemies");
        buildings = Read<List<BuildingConfigData>>("buildings");
        stories = Read<List<StoryData>>("stories");
    }

    static T Read<T>(string name)
    {
        // If the asset is missing, Resources.Load returns null and asset.text throws.
        TextAsset asset = Resources.Load<TextAsset>(Const.configFloder + name);
        return JsonConvert.DeserializeObject<T>(asset.text);
    }

    /// <summary>
    /// 返回表里的对象本身，不是拷贝
    /// </summary>
    public static HeroData GetHero(string id)
    {
        // Returns null when no entry has the id.
        return heros.Find(h => h.id == id);
    }

    public static EnemyData GetEnemy(string id)
    {
        return enemies.Find(e => e.id == id);
    }

    public static StoryData GetStory(string id)
    {
        return stories.Find(s => s.id == id);
    }

    public static BuildingDetailData GetBuildingUpData(string id, int lv)
    {
        // An unknown building id leaves b null, so the next line throws; an unknown level returns
        // null.
        BuildingConfigData b = buildings.Find(c => c.id == id);
        return b.datas.Find(d => d.lv == lv);
    }
}
