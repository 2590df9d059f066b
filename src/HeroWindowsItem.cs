/*
 * Fills one hero row: hides the red dot, loads the icon by hero id, shows the troop count with a
 * people suffix, and opens the hero detail panel on click.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;


public class HeroWindowsItem : MonoBehaviour
{
    public GameObject redDotGo;
    public Button btn;
    public RawImage img;
    public Text num;
    public void  Init(HeroData h)
    {
        CloseDot();
        btn.onClick.RemoveAllListeners();
        btn.onClick.AddListener(() =>
        {
            UIManager.ShowPanel(PanelType.HeroDetailPanel, h);
        });
        img.texture = Resources.Load<Texture>(Const.heroIconFloderPath + h.id);
        num.text = h.hp.ToString()+"人";
    }

    void CloseDot()
    {
        redDotGo.SetActive(false);
    }

    void OpenDot()
    {
        redDotGo.SetActive(true);
    }
}
