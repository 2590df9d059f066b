/*
 * Shows each skill in the passed List<SkillData> as a row. Each row is cloned from the hidden item
 * template, activated and placed under container.
 */
using System.Collections.Generic;
using UnityEngine;

public class BagPanel : PanelBase
{
    public GameObject item;
    public GameObject container;

    public override void Refresh(object data)
    {
        base.Refresh(data);
        //背包里的技能，头像是技能所属的英雄
        foreach (SkillData skill in data as List<SkillData>)
        {
            GameObject go = Instantiate(item, container.transform);
            go.SetActive(true);
            go.GetComponent<SkillItem>().Init(skill, skill.belong);
        }
    }
}
