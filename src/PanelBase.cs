/*
 * Base for panels that close themselves. Init wires the optional tween and exit button, then calls
 * Refresh, which subclasses override to fill in their data.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class PanelBase : MonoBehaviour
{
    public DOTweenAnimation anim;

    public Button exitBtn;

    public virtual void Init(object data)
    {
        if(anim!=null)
        {
            // Finishing the tween destroys the panel, so the exit button only has to start the
            // tween.
            anim.onComplete.AddListener(()=>
            {
                Destroy(gameObject);
            });
        }

        if(exitBtn!=null)
        {
            exitBtn.onClick.AddListener(()=>
            {
                AudioManager.Instance.PlayEfm("close");
                if(anim!=null)
                {
                    anim.DOPlay();
                }
                else
                {
                    Destroy(gameObject);
                }
            });
        }

        Refresh(data);
    }

    public virtual void Refresh(object data)
    {

    }
}
