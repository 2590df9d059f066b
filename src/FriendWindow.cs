/*
 * Builds one item per enemy in the game data under a container, and plays or rewinds a DOTween
 * animation as the toggle turns on or off. Refresh destroys the items from its previous call
 * before creating new ones.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class FriendWindow : MonoBehaviour
{
    public GameObject prefab;
    public GameObject container;
    public Toggle tgl;
    public DOTweenAnimation anim;
    void Awake()
    {
         tgl.onValueChanged.RemoveAllListeners();
        tgl.onValueChanged.AddListener((bool b) =>
        {
            if (b)
            {
                anim.DORestart(false);
            }
            else
            {
                anim.DORewind();
            }

        });
    }

    /// <summary>
    /// Holds the items made by the previous Refresh so that the next call can destroy them.
    /// </summary>
    List<GameObject> pool = new List<GameObject>();

    public void Refresh()
    {
        if (pool.Count != 0)
        {
            foreach (GameObject go in pool)
            {
                Destroy(go);
            }
            pool = new List<GameObject>();
        }

        foreach (EnemyData h in GameManager.data.enemies)
        {
            GameObject go = GameObject.Instantiate(prefab, container.transform);
            go.SetActive(true);
            go.GetComponent<FriendWindowItem>().Init(h);
            pool.Add(go);
        }

    }

}
