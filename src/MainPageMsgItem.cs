/*
 * Shows a message by copying its content into the Text component on this GameObject.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainPageMsgItem : MonoBehaviour
{
    public void Init(MessageData data)
    {
        GetComponent<Text>().text = data.content;
    }
}
