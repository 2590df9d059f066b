/*
 * Shows the details of one of a hero's three skills, picked by the hero's dotIndex 1 to 3. Refresh
 * fills the name, icon, description, effect and chance texts, and shows a no-damage text when hp
 * is 0. For a skill with isHeroEnter set, it shows the button row. The down button cancels the
 * skill through GameManager, refreshes HeroDetailPanel with the matching hero from
 * GameManager.data.heros, and then destroys this panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class BagDetail : PanelBase
{
    public Text nameTxt, introduction, dmgIndex, gailv;
    public RawImage img;
    public GameObject btns;
    public Button up, down;

    public override void Init(object data)
    {
        base.Init(data);
        
    }
    public override void Refresh(object data)
    {
        base.Refresh(data);
        HeroData selfData = data as HeroData;
        SkillData d = null;
        switch (selfData.dotIndex)
        {
            case 1:
                d = selfData.skill_1;
                break;
            case 2:
                d = selfData.skill_2;
                break;
            case 3:
                d = selfData.skill_3;
                break;
            default:
                break;
        }

        nameTxt.text = d.Name;
        img.texture = Resources.Load<Texture>(Const.skillIconFlolderPath + d.picId);
        introduction.text ="介绍:"+ d.introduction;
        dmgIndex.text = "伤害(恢复)效果系数:" + d.hp.ToString();
        gailv.text = "触发概率:" + d.gailv.ToString() + " % ";
        if (d.hp == 0)
        {
            dmgIndex.text = "伤害(恢复)效果系数:无伤害";
        }

        if (d.isHeroEnter)
        {
            btns.SetActive(true);
            // Listeners are cleared first, so calling Refresh again leaves only one handler on the
            // button.
            down.onClick.RemoveAllListeners();
            down.onClick.AddListener(() =>
            {
                /*删除英雄技能*/
                GameManager.CancelSkill(d.id, selfData.id, selfData.dotIndex);
                /*刷新当前英雄页*/
                foreach (var hero in GameManager.data.heros)
                {
                    // Heroes are matched by id, so the detail page is refreshed with the entry
                    // held in GameManager.data, not with the data object this panel was given.
                    if (hero.id == selfData.id)
                    {
                        HeroDetailPanel.Instance.Refresh(hero);
                    }
                }
                //取消学习后
                Destroy(gameObject);
            });
        }
        else
        {
            btns.SetActive(false);
        }

    }
}
