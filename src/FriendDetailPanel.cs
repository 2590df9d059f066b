/*
 * Shows one enemy tribe's icon, level, introduction and relationship value. It wires the attack
 * button to open the pre-battle panel for that tribe. Old listeners are cleared first, so a
 * repeated Refresh still opens one panel per click.
 */
using UnityEngine;
using UnityEngine.UI;

public class FriendDetailPanel : PanelBase
{
    public RawImage img;
    public Text nameTxt;
    public Text lvTxt;
    public Text introduction;
    public Text relationship;
    public Button attackBtn;

    public override void Refresh(object data)
    {
        base.Refresh(data);
        EnemyData e = data as EnemyData;
        // The icon path is the friend icon folder plus the enemy id.
        img.texture = Resources.Load<Texture>(Const.friendIconFloderPath + e.id);
        nameTxt.text = e.Name;
        lvTxt.text = "等级:" + e.lv;
        introduction.text = "介绍:" + e.introduction;
        relationship.text = "关系:" + e.relationshipValue;

        //出征这个部落
        attackBtn.onClick.RemoveAllListeners();
        attackBtn.onClick.AddListener(() =>
        {
            UIManager.ShowPanel(PanelType.preBattlePanel, e);
        });
    }
}
