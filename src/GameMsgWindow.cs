using UnityEngine;
using UnityEngine.UI;

public class GameMsgWindow : MonoBehaviour
{
    public static GameMsgWindow Instance;

    /// <summary>
    /// 信息文本预制件
    /// </summary>
    public GameObject item;

    public GameObject itemContainer;


    private void Awake()
    {
        Instance = this;
        // The template is hidden so that only clones are visible. Add activates each clone.
        item.SetActive(false);
        Add("情报系统已就绪", true, true);
    }

    /// <summary>
    /// 添加一条文本
    /// </summary>
    /// <param name="d"></param>
    /// <param name="isMe"></param>
    /// <param name="isSkill"></param>
    public void Add(string d, bool isMe, bool isSkill)
    {
        // Enemy lines get the 【敌人】 prefix and are red. Our lines get 【己方】 and turn blue only for
        // skills; otherwise they keep the template colour.
        var sp = Instantiate(item, itemContainer.transform);
        sp.SetActive(true);
        if (!isMe)
        {
            d = "【敌人】" + d;
            sp.GetComponent<Text>().color = Color.red;
        }
        else
        {
            d = "【己方】" + d;
            if (isSkill)
            {
                sp.GetComponent<Text>().color = Color.blue;
            }
        }

        sp.GetComponent<Text>().text = d;
    }
}
