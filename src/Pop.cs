/*
 * Fills a dialog popup from a PopData: the name, the content, the button captions and an icon
 * chosen by type. It then wires the buttons. A tip shows only the OK button. Otherwise both OK and
 * cancel are shown, and each runs its optional callback and then destroys the popup.
 */
using UnityEngine;
using UnityEngine.UI;

public class Pop : MonoBehaviour
{
    public RawImage img;

    public Text nameTxt;

    public Text contentTxt;

    public Text okT;

    public Text cancelT;

    public Button okBtn;

    public Button cancelBtn;

    public void Init(PopData d)
    {
        nameTxt.text = d.Name;
        contentTxt.text = d.content;
        okT.text = d.okString;
        cancelT.text = d.cancelString;

        // The icon path is the folder for the popup type plus heroId. Any other type leaves the
        // current texture untouched.
        switch(d.type)
        {
            case PopType.hero:
                img.texture = Resources.Load<Texture>(Const.heroIconFloderPath + d.heroId);
                break;
            case PopType.friend:
                img.texture = Resources.Load<Texture>(Const.friendIconFloderPath + d.heroId);
                break;
            case PopType.system:
                img.texture = Resources.Load<Texture>(Const.systemIconFloderPath + d.heroId);
                break;
        }

        if(d.isTip)
        {
            cancelBtn.gameObject.SetActive(false);
            okBtn.onClick.RemoveAllListeners();
            if(d.okCall!=null)
            {
                okBtn.onClick.AddListener(d.okCall);
            }
            // OK listeners run in the order okCall, destroy, nextNodeCall. Destroy takes effect at
            // the end of the frame, so nextNodeCall still runs.
            okBtn.onClick.AddListener(()=>
            {
                Destroy(gameObject);
            });
            if(d.nextNodeCall!=null)
            {
                okBtn.onClick.AddListener(d.nextNodeCall);
            }
        }
        else
        {
            cancelBtn.gameObject.SetActive(true);
            // Clearing both buttons first keeps a reused popup from running callbacks left over
            // from earlier data.
            okBtn.onClick.RemoveAllListeners();
            cancelBtn.onClick.RemoveAllListeners();
            if(d.okCall!=null)
            {
                okBtn.onClick.AddListener(d.okCall);
            }
            if(d.cancelCall!=null)
            {
                cancelBtn.onClick.AddListener(d.cancelCall);
            }
            okBtn.onClick.AddListener(()=>
            {
                Destroy(gameObject);
            });
            cancelBtn.onClick.AddListener(()=>
            {
                Destroy(gameObject);
            });
        }
    }
}
