/*
 * Shows the music and effect settings as toggles and writes each change back to the save data,
 * saving at once. Turning music on plays it through AudioManager, and turning it off stops the bgm
 * source. The effects toggle only stores its flag.
 */
using UnityEngine;
using UnityEngine.UI;

public class SystemPanel : PanelBase
{
    public Toggle bgmTgl;
    public Toggle efmTgl;

    public override void Refresh(object data)
    {
        base.Refresh(data);
        //先清掉监听再赋值，免得显示当前设置时触发
        bgmTgl.onValueChanged.RemoveAllListeners();
        efmTgl.onValueChanged.RemoveAllListeners();
        bgmTgl.isOn = GameManager.data.bgm;
        efmTgl.isOn = GameManager.data.efm;

        bgmTgl.onValueChanged.AddListener((bool b) =>
        {
            GameManager.data.bgm = b;
            if (b)
            {
                AudioManager.Instance.PlayBgm();
            }
            else
            {
                AudioManager.Instance.bgm.Stop();
            }
            Util.Save();
        });
        efmTgl.onValueChanged.AddListener((bool b) =>
        {
            GameManager.data.efm = b;
            Util.Save();
        });
    }
}
