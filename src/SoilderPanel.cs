/*
 * Fills the soldier list with one activated HeroWindowsItem row per hero in the passed
 * List<HeroData>. Each row is cloned from the hidden item template under container.
 */
using System.Collections.Generic;
using UnityEngine;

public class SoilderPanel : PanelBase
{
    public GameObject item;
    public GameObject container;

    public override void Refresh(object data)
    {
        base.Refresh(data);
        //每个英雄一行，点击打开英雄详情
        foreach (HeroData h in data as List<HeroData>)
        {
            GameObject go = Instantiate(item, container.transform);
            go.SetActive(true);
            go.GetComponent<HeroWindowsItem>().Init(h);
        }
    }
}
