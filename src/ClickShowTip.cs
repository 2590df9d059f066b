/*
 * Toggles the tip object; when it becomes visible, its DOTween animation restarts from the
 * beginning.
 */
using UnityEngine;

public class ClickShowTip : MonoBehaviour
{
    public GameObject tip;
    public void Click()
    {
        if (tip.activeSelf)
        {
            tip.SetActive(!tip.activeSelf);
            return;
        }
        tip.SetActive(!tip.activeSelf);
        tip.GetComponent<DG.Tweening.DOTweenAnimation>().DORestart(false);

    }
}
