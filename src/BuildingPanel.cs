/*
 * Lists the passed buildings as text rows. Each row is cloned from the hidden item template, whose
 * Text sits on the row itself.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BuildingPanel : PanelBase
{
    public GameObject item;
    public GameObject container;

    public override void Refresh(object data)
    {
        base.Refresh(data);
        //每个建筑一行：名字、等级、介绍、是否解锁
        foreach (BuildingData b in data as List<BuildingData>)
        {
            GameObject go = Instantiate(item, container.transform);
            go.SetActive(true);
            // Example: an unlocked level-2 building named A reads "A Lv2 <introduction> (已解锁)".
            go.GetComponent<Text>().text = string.Format("{0} Lv{1} {2} {3}", b.Name, b.Lv, b.introduction, b.isLock ? "(未解锁)" : "(已解锁)");
        }
    }
}
