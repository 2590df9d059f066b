/*
 * Fills a short-lived skill banner with the skill name, the hero's icon and the skill picture,
 * then destroys it after two seconds.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class SkillAnim : MonoBehaviour
{
    /// <summary>
    /// 显示技能名字
    /// </summary>
    public Text skillName;

    /// <summary>
    /// 显示英雄头像
    /// </summary>
    public RawImage heroIcon;
    /// <summary>
    /// 技能图片
    /// </summary>
    public RawImage skillIcon;

    public void Init(SkillData data, string hero)
    {
        skillName.text = data.Name;
        heroIcon.texture = Resources.Load<Texture>(Const.heroIconFloderPath + hero);
        
        //加载技能图
        if (Resources.Load<Texture>(Const.skillIconFlolderPath+data.picId) != null)
        {
            skillIcon.texture = Resources.Load<Texture>(Const.skillIconFlolderPath+data.picId);
        }
        else
        {
            skillIcon.texture = Resources.Load<Texture>(Const.heroIconFloderPath + hero);
        }

        Destroy(gameObject, 2f);
    }
}
