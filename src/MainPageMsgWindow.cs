/*
 * Lists messages as clones of a hidden template item placed under a container, backed by the
 * shared GameManager.msgCache list.
 */
using System.Collections.Generic;
using UnityEngine;

public class MainPageMsgWindow : Window
{
    public List<MessageData> data;

    public GameObject item;

    public GameObject itemContainer;

    public static MainPageMsgWindow Instance;
    private void Awake()
    {
        Instance = this;
    }
     public virtual void Init()
    {
        item.SetActive(false);
        data = new List<MessageData>();
        if(GameManager.msgCache!=null)
        {
            // From here on, data refers to the cache list itself. Cached messages are replayed
            // through AddInit, which does not add them to the cache a second time.
            data = GameManager.msgCache;
            foreach(MessageData d in data)
            {
                AddInit(d);
            }
        }

        
    }

    public void Add(MessageData d)
    {
        GameObject itemIns = Instantiate<GameObject>(item, itemContainer.transform);
        itemIns.SetActive(true);
        itemIns.GetComponent<MainPageMsgItem>().Init(d);
        // Adding to the shared cache lets a later Init rebuild this entry.
        GameManager.msgCache.Add(d);
    }

     void AddInit(MessageData d)
    {
        GameObject itemIns = Instantiate<GameObject>(item, itemContainer.transform);
        itemIns.SetActive(true);
        itemIns.GetComponent<MainPageMsgItem>().Init(d);
    }
}
