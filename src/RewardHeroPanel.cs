/*
 * Shows a reward card for a hero and a skill, loading both textures from full Resources paths. The
 * card destroys itself when its button is pressed.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using DG.Tweening;
public class RewardHeroPanel:MonoBehaviour
{
    public RawImage img;
    public RawImage skillImg;
    public Text nmTxt;
    public Text skillTxt;
    public Text skillContentTxt;
    public Button btn;
    public GameObject star;
    public GameObject conatiner;

    public void Init(string fullIconPath,string nm,int num,string skillIcon, string skillName, string skillContent)
    {
        img.texture = Resources.Load<Texture>(fullIconPath);
        skillImg.texture = Resources.Load<Texture>(skillIcon);
        nmTxt.text = nm;
        skillTxt.text = skillName;
        skillContentTxt.text = skillContent;

        // Adds one active clone of the star template under conatiner per unit of num. A zero or
        // negative num adds no stars.
        for(int i=0;i<num;i++)
        {
            GameObject goIns = Instantiate<GameObject>(star,conatiner.transform);
            goIns.SetActive(true);

        }

        btn.onClick.RemoveAllListeners();
        btn.onClick.AddListener(()=>
        {
            Destroy(gameObject);
        });
    }
   
}
