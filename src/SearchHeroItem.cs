/*
 * Binds a hero into a list row with its name, its icon and a click action that replaces any
 * earlier one.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class SearchHeroItem : MonoBehaviour
{

    public Button btn;
    public Text nameTxt;
    public Text smartTxt;
    public RawImage head;
    public void Init(HeroData d, UnityAction btnAc)
    {
        nameTxt.text = d.Name;
        // Despite the field name, this label shows the hero's speed after 运.
        smartTxt.text = "运" + d.speed.ToString();
        head.texture = Resources.Load<Texture>(Const.heroIconFloderPath + d.id);
        btn.onClick.RemoveAllListeners();
        btn.onClick.AddListener(btnAc);
    }

}
