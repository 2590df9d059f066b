/*
 * Shows one hero's stats, three skill slots and a recruit button. The enemyHero panel uses the
 * same class without the buttons, so each button is null-checked before use. A skill button
 * records its slot number on the hero and then opens BagDetail. The recruit button opens
 * GetSoilderPanel for the same hero.
 */
using UnityEngine;
using UnityEngine.UI;

public class HeroDetailPanel : PanelBase
{
    /// <summary>
    /// Points at the most recently initialised detail panel, including enemy-hero ones.
    /// </summary>
    public static HeroDetailPanel Instance;

    public RawImage img;
    public Text nameTxt;
    public Text lvTxt;
    public Text starTxt;
    public Text hpTxt;
    public Text atkTxt;
    public Text defTxt;
    public Text smartTxt;
    public Text speedTxt;

    //敌方英雄的预制件没有下面这些
    public Button skillBtn1;
    public Button skillBtn2;
    public Button skillBtn3;
    public Text skillTxt1;
    public Text skillTxt2;
    public Text skillTxt3;
    public Button recruitBtn;

    public override void Init(object data)
    {
        Instance = this;
        base.Init(data);
    }

    /// <summary>
    /// 技能详情和征兵之后会再调用，所以每次都全部重画
    /// </summary>
    public override void Refresh(object data)
    {
        base.Refresh(data);
        HeroData h = data as HeroData;
        img.texture = Resources.Load<Texture>(Const.heroIconFloderPath + h.id);
        nameTxt.text = h.Name;
        lvTxt.text = "等级:" + h.Lv;
        starTxt.text = "星级:" + h.Star;
        hpTxt.text = "兵力:" + h.hp + "/" + h.maxHp;
        atkTxt.text = "攻击:" + h.attack;
        defTxt.text = "防御:" + h.def;
        smartTxt.text = "智慧:" + h.smart;
        speedTxt.text = "速度:" + h.speed;

        SetSkill(skillBtn1, skillTxt1, h.skill_1, h, 1);
        SetSkill(skillBtn2, skillTxt2, h.skill_2, h, 2);
        SetSkill(skillBtn3, skillTxt3, h.skill_3, h, 3);

        if (recruitBtn != null)
        {
            // Listeners are cleared first because Refresh runs again on the same panel; otherwise
            // one click would open several panels.
            recruitBtn.onClick.RemoveAllListeners();
            recruitBtn.onClick.AddListener(() =>
            {
                UIManager.ShowPanel(PanelType.GetSoilderPanel, h);
            });
        }
    }

    void SetSkill(Button btn, Text txt, SkillData s, HeroData h, int index)
    {
        if (txt != null)
        {
            // A null slot and a locked skill both show as locked; an unlocked slot with an empty
            // id shows as empty.
            if (s == null || s.isLock)
            {
                txt.text = "未解锁";
            }
            else if (string.IsNullOrEmpty(s.id))
            {
                txt.text = "无";
            }
            else
            {
                txt.text = s.Name;
            }
        }
        if (btn != null)
        {
            btn.onClick.RemoveAllListeners();
            btn.onClick.AddListener(() =>
            {
                // The slot number travels on the hero object: the second button sets dotIndex to 2
                // before BagDetail opens. This matches the 1-to-3 numbering CancelSkill uses.
                h.dotIndex = index;
                UIManager.ShowPanel(PanelType.BagDetail, h);
            });
        }
    }
}
