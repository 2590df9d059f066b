/*
 * Lets the player raise a hero's troop count with a slider and pay for it. Refresh sets the slider
 * range from the hero's current hp to its maximum hp and updates the cost text as the slider
 * moves. The confirm button checks population and resources, deducts the cost through
 * GameManager.SetReward and adds the troops to the matching hero. It then refreshes the hero
 * detail panel and the hero window before destroying this panel.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class GetSoilderPanel : PanelBase
{
    HeroData _data;
    string id;
    public Slider slider;
    public Button sureBtn;
    public Text now;
    public Text total;
    public Text content;
    public RawImage img;

    int add;

    public override void Refresh(object data)
    {
        base.Refresh(data);
        
        HeroData h  =  data as HeroData;
        _data = h;
        id = h.id;
        // Using the current hp as the minimum keeps the recruit count at zero or above.
        slider.minValue = h.hp;
        slider.maxValue = h.maxHp;
        now.text = h.hp.ToString();
        total.text = h.maxHp.ToString();

        img.texture = Resources.Load<Texture>(Const.heroIconFloderPath + _data.id);

        slider.onValueChanged.RemoveAllListeners();
        slider.onValueChanged.AddListener((float num) => {
            // For example, hp 300 with the slider at 450 gives add 150, which costs 150 meat, 150
            // coins and 1500 food.
            add = (int)slider.value - h.hp;
            content.text = string.Format("本次征兵:{0}\n消耗{1}肉、{2}金币、{3}粮食", add,add, add, add*10);
            now.text = ((int)slider.value).ToString();
        });


        sureBtn.onClick.RemoveAllListeners();
        sureBtn.onClick.AddListener(Btn);

    }

    void Btn()
    {
        if (GameManager.data.attribute.population < 1000)
        {
            UIManager.ShowPop(new PopData(true, _data.Name, "当前居民小于1000人，无法征兵", id, PopType.hero, null, "好的吧", "不了", null));
            return ;
        }
        // Population must stay at 1000 or more after recruiting; with 1200 residents, at most 200
        // can be recruited.
        if (GameManager.data.attribute.population - add < 1000)
        {
            UIManager.ShowPop(new PopData(true, _data.Name, $"征兵后居民小于1000人，无法征兵，最多只能征【{GameManager.data.attribute.population - 1000}】人", id, PopType.hero, null, "好的吧", "不了", null));
            return ;
        }
        if (GameManager.data.attribute.meat < add)
        {
            UIManager.ShowPop(new PopData(true, _data.Name, $"肉不够({GameManager.data.attribute.meat})", id, PopType.hero, null, "好的吧", "不了", null));
            return ;
        }
        if (GameManager.data.attribute.food < add * 10)
        {
            UIManager.ShowPop(new PopData(true, _data.Name, $"粮食不够({GameManager.data.attribute.food})", id, PopType.hero, null, "好的吧", "不了", null));
            return;
        }
        if (GameManager.data.attribute.fruit < add)
        {
            UIManager.ShowPop(new PopData(true, _data.Name, $"金币不够({GameManager.data.attribute.fruit})", id, PopType.hero, null, "好的吧", "不了", null));
            return;
        }
        // Recruits are taken from the population, so people is reduced by add as well as the
        // resources.
        GameManager.SetReward(new RewardData() { meat = -add, fruit = -add,food = -add*10 , people = -add});

        foreach(HeroData h in GameManager.data.heros)
        {
            if (h.id == id)
            {
                h.hp += add;
                HeroDetailPanel.Instance.Refresh(h);
            }
        }
        MainPage.Instance.heroWindow.Refresh(); 
        Destroy(this.gameObject);
    }

}
