/*
 * Base window that hides itself on its close button and passes Init data straight to Refresh,
 * which subclasses override.
 */
using UnityEngine;
using UnityEngine.UI;

public class Window:MonoBehaviour
{
    public Button closeBtn;

    [Header("点击关闭隐藏的根物体,不设置则为挂载")]
    public GameObject rootGo;

    private void Awake()
    {
        if(closeBtn!=null)
        {
            closeBtn.onClick.RemoveAllListeners();
            closeBtn.onClick.AddListener(()=>
            {
                // When rootGo is not set, the close button hides this object itself.
                if(rootGo==null)
                {
                    gameObject.SetActive(false);
                }
                else
                {
                    rootGo.SetActive(false);
                }
            });
        }
    }

    public virtual void Init(object data)
    {
        Refresh(data);
    }

    public virtual void Refresh(object data)
    {

    }
}
