/*
 * DotData pairs a grid cell with the hero in it, and null data marks an empty cell. SkillItem
 * shows a skill's name, its icon by skill id, and the casting hero's icon.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

[System.Serializable]
public class DotData
{
    public int X, Y;
    public HeroData data;
}


public class SkillItem : MonoBehaviour
{
    public RawImage iconSkill,iconHero;
    public Text nameTxt;

    public void Init(SkillData d, string heroId)
    {
        nameTxt.text = d.Name;
        iconSkill.texture = Resources.Load<Texture>(Const.skillIconFlolderPath + d.id);
        iconHero.texture = Resources.Load<Texture>(Const.heroIconFloderPath + heroId);
    }
}
