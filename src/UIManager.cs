/*
 * Opens panels and popups by instantiating a fresh copy of the registered prefab and passing data
 * to its Init, and chains dialog popups one after another. Nothing is reused: calling ShowPanel
 * twice opens two panels.
 */
using UnityEngine;

/// <summary>
/// 打开面板和弹窗，预制件都在Const.panelFloder下
/// </summary>
public class UIManager
{
    /// <summary>
    /// 预制件名即面板类型名，data交给面板的Init
    /// </summary>
    public static void ShowPanel(PanelType type, object data = null)
    {
        GameObject go = GameObject.Instantiate(Resources.Load<GameObject>(Const.panelFloder + type));
        go.GetComponent<PanelBase>().Init(data);
    }

    public static void ShowPop(PopData d)
    {
        GameObject go = GameObject.Instantiate(Resources.Load<GameObject>(Const.panelFloder + "Pop"));
        go.GetComponent<Pop>().Init(d);
    }

    /// <summary>
    /// 依次显示对话，每个弹窗关闭后打开下一个；最后一个之后发奖励并执行nextFunc
    /// </summary>
    public static void ShowWeekPopList(DialogData d)
    {
        ShowWeekPop(d, 0);
    }

    static void ShowWeekPop(DialogData d, int index)
    {
        // Reached after the last popup closes, or at once for an empty list; the reward is applied
        // before nextFunc runs.
        if (index >= d.data.Count)
        {
            if (d.reward != null)
            {
                GameManager.SetReward(d.reward);
            }
            if (d.nextFunc != null)
            {
                d.nextFunc();
            }
            return;
        }
        PopData p = d.data[index];
        // Each PopData gets a callback for the next index. With two entries, closing popup 0 opens
        // popup 1, and closing popup 1 reaches index 2, the end.
        p.nextNodeCall = () =>
        {
            ShowWeekPop(d, index + 1);
        };
        ShowPop(p);
    }
}
