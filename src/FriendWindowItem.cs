/*
 * Fills one enemy row: shows the relationship value, tints its mask by value band, loads the icon
 * from Resources by enemy id, and opens the detail panel for that enemy on click.
 */
using UnityEngine;
using UnityEngine.UI;

public class FriendWindowItem : MonoBehaviour
{
    public Button btn;
    public RawImage img;
    public Image numMask;
    public Text num;

    public Color c1;
    public Color c2;
    public Color c3;
    public Color c4;
    public Color c5;

    public void Init(EnemyData h)
    {
        num.text = h.relationshipValue.ToString();
        // Bands are 20 or less for c1, over 20 up to 40 for c2, up to 60 for c3, up to 90 for c4,
        // and above 90 for c5. For example, 60 gets c3 and 75 gets c4.
        if (h.relationshipValue <= 20)
        {
            numMask.color = c1;
        }
        else if (h.relationshipValue > 20 && h.relationshipValue <= 40)
        {
            numMask.color = c2;
        }
        else if (h.relationshipValue > 40 && h.relationshipValue <= 60)
        {
            numMask.color = c3;
        }
        else if (h.relationshipValue > 60 && h.relationshipValue <= 90)
        {
            numMask.color = c4;
        }
        else
        {
            numMask.color = c5;
        }

        btn.onClick.RemoveAllListeners();
        btn.onClick.AddListener(() =>
        {
            UIManager.ShowPanel(PanelType.friendDetail, h);
        });
        img.texture = Resources.Load<Texture>(Const.friendIconFloderPath + h.id);
    }
}
