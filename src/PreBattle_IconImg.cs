/*
 * Fills one roster entry with the hero's icon and troop count, then hands the same hero to the
 * draggable child icon.
 */
using UnityEngine;
using UnityEngine.UI;

public class PreBattle_IconImg : MonoBehaviour
{
    public PreBattle_Icon childIcon;
    public HeroData data;
    public RawImage icon;
    public Text people;
    public void Init(HeroData d)
    {
        data = d;
        icon.texture = Resources.Load<Texture>(Const.heroIconFloderPath + d.id);
        people.text = d.hp.ToString() + "人";
        //子类
        childIcon.Init(d);
    }
}
