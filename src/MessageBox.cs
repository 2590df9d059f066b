/*
 * Adds one message to a list by instantiating the item prefab under the container and filling it
 * with the given data.
 */
using UnityEngine;
using UnityEngine.UI;
public class MessageBox : MonoBehaviour
{
    public GameObject MsgContainer;
    public GameObject msgItemPrefab;

    public void Add(MessageData data)
    {
        GameObject go = GameObject.Instantiate(msgItemPrefab, MsgContainer.transform);
        go.GetComponent<MsgItem>().Init(data);
        go.SetActive(true);
    }
}
