/*
 * Shows a timed wait. Init stores the WaitingData, fills the name and text, and starts the timer.
 * Update fills the bar and, when the time is reached, invokes onComplete once and destroys the
 * panel.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class WaitingPanel : PanelBase
{
    WaitingData data;
    float timer = 0;
    bool isStart = false;

    public Text nameTxt; 
    public Text  contentTxt;
    public Image bar;

    void Update()
    {
        if (isStart == false)
        {
            return;
        }

        timer += Time.deltaTime;
        // time is in seconds; with time 4, the bar is a quarter full after 1 second.
        bar.fillAmount = timer / data.time;

        if (timer >= data.time)
        {
            data.onComplete.Invoke();
            Over();
        }
    }

    private void Over()
    {
        isStart = false;
        Destroy(this.gameObject);  
    }

    public override void Init(object d)
    {
        base.Init(d);
        WaitingData waitingData = d as WaitingData;
        this.data = waitingData;
        nameTxt.text = waitingData.Name;
        contentTxt.text = waitingData.content;
        isStart = true;
    }

}
public class WaitingData
{
    private WaitingPanel type;
    public float time;
    public string Name;
    public string content;
    public UnityAction onComplete;
   
}
