using UnityEngine;

public class Gap : MonoBehaviour {

    float timer = 1;
    public System.Action a;
    public void Init(System.Action ac)
    {
        this.a = ac;
    }

    void Update()
    {
        timer -= Time.deltaTime;
        if (timer< 0)
        {
            a();
        }
    }
}
