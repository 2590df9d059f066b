/*
 * Fills one message row with its year, month and week, its text and, when the icon slot exists, a
 * hero icon loaded by name.
 */
using UnityEngine;
using UnityEngine.UI;

public class MsgItem : MonoBehaviour
{
    public Text content;
    public Text time;
    public RawImage icon;
    public void Init(MessageData data)
    {
        time.text = string.Format("{0}年{1}月{2}周", data.year, data.month, data.week);
        content.text = data.content;
        if(icon != null)
        {
            icon.texture = Resources.Load<Texture>(Const.heroIconFloderPath + data.iconName);
        }
     }
}
