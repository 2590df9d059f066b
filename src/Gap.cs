/*
 * Counts down one second from creation, then calls the stored action on every following frame.
 */
using UnityEngine;

public class Gap : MonoBehaviour {

    float timer = 1;
    public System.Action action;
    public void Init(System.Action ac)
    {
        action = ac;
    }

    void Update()
    {
        timer -= Time.deltaTime;
        if (timer< 0)
        {
            action();
        }
    }
}
