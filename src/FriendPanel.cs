/*
 * Fills the tribe list with one activated FriendWindowItem row per EnemyData. Each row is cloned
 * from the hidden item template under container.
 */
using System.Collections.Generic;
using UnityEngine;

public class FriendPanel : PanelBase
{
    public GameObject item;
    public GameObject container;

    public override void Refresh(object data)
    {
        base.Refresh(data);
        //每个部落一行，点击打开部落详情
        foreach (EnemyData e in data as List<EnemyData>)
        {
            GameObject go = Instantiate(item, container.transform);
            go.SetActive(true);
            go.GetComponent<FriendWindowItem>().Init(e);
        }
    }
}
