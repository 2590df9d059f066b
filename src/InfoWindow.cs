/*
 * Renders the tribe's attribute summary into text labels and flags shortages. Refresh expects an
 * AttributeData and sums the hp of every hero in GameManager.data.heros as the army size. It uses
 * that total both for display and for food and meat upkeep. Values below a threshold turn red. For
 * food, meat, order and health, a low value also reveals a button whose popup gives advice in the
 * voice of GameManager.data.currentReporterHero.
 */
using UnityEngine;
using UnityEngine.UI;

public class InfoWindow:Window
{
    /// <summary>
    /// Set in Awake to the most recently awakened instance, giving other code a static handle to
    /// this window.
    /// </summary>
    public static InfoWindow Instance;

    public Text txt;

    public Text xdlTxt;

    public Text fruit;
    public Text food;

    public Text meat;

    public Text prestige;

    public Text population;

    public Text soilder;
    public Text luck;

    public Text police;

    public Text health;

    public Text hireCard;

    public Button foodGo;

    public Button meatGo;
    public Button policeDot;

    public Button healthDot;

    private void Awake()
    {
        Instance = this;
    }

    public override void Refresh(object d)
    {
        base.Refresh(d);
        // The cast yields null for any other type, and the first use of attributeData below would
        // then throw.
        AttributeData attributeData = d as AttributeData;
        int hpCount = 0;
        // With no heroes the sum stays zero, and upkeep then comes from the population alone.
        foreach(HeroData h in GameManager.data.heros)
        {
            hpCount += h.hp;
        }

        hireCard.text = "部落令牌："+attributeData.hireCard.ToString();

        xdlTxt.text = string.Format("行动力:{0}\n",attributeData.XingDongLi);

        prestige.text = string.Format("声望：{0}\n", attributeData.prestige);

        population.text = "居民：" + Util.GetNum(attributeData.population);

        fruit.text = Util.GetNum(attributeData.fruit) + "金币" + "(↑" + Util.GetNum(attributeData.fruit_income) + ") ";

        // Food upkeep is one per resident plus one per point of hero hp: 100 residents and 50 hp
        // show (↓150).
        food.text = Util.GetNum(attributeData.food) + "粮食"+"(↑"+Util.GetNum(attributeData.food_income)+")"+"(↓"
            +Util.GetNum(attributeData.population  + hpCount)+") ";

        // Meat upkeep uses integer division: 100 residents and 50 hp cost 100/10 + 50/5 = 20,
        // while 9 residents alone add nothing.
        meat.text = Util.GetNum(attributeData.meat) + "肉"+"(↑" + Util.GetNum(attributeData.meat_income) + ")" + "(↓"
            +Util.GetNum(attributeData.population / 10 + hpCount / 5) + ") ";
        soilder.text = "部队人数：" + Util.GetNum(hpCount) + " ";

        

        luck.text = string.Format("运气：{0} ", attributeData.luck);

        police.text = string.Format("治安：{0} ", attributeData.police);

        health.text = string.Format("健康：{0} ", attributeData.health);

        if(attributeData.XingDongLi == 0)
        {
            xdlTxt.color = Color.red;
        }
        else
        {
            xdlTxt.color = Color.black;
        }

        // A shortage is flagged whenever income does not exceed upkeep, including a tie: income
        // 150 against upkeep 150 still turns red.
        if(attributeData.food_income - (attributeData.population+ hpCount) <= 0)
        {     
            food.color = Color.red;
            foodGo.gameObject.SetActive(true);
            // Each button's listeners are cleared before adding, so repeated refreshes leave a
            // single popup handler.
            foodGo.onClick.RemoveAllListeners();
            foodGo.onClick.AddListener(()=>
            {
                
                // The reporter hero is read when the button is clicked, not when Refresh ran,
                // because the lambda reads GameManager.data at invocation.
                UIManager.ShowPop(new PopData(true, GameManager.data.currentReporterHero.Name, "食物库存供给不足会造成居民饿死（健康越低死亡越多）、外出采集、耕作、发展农场等可以增加肉的收入保证部落的食物开销",
                    GameManager.data.currentReporterHero.id, PopType.hero));
            });
        
        }  
        else
        {
            food.color = Color.black;
            foodGo.gameObject.SetActive(false);
        }

         if(attributeData.meat_income - (attributeData.population/10 + hpCount/5) <= 0)
        {
            meat.color = Color.red;
            meatGo.gameObject.SetActive(true);
            meatGo.onClick.RemoveAllListeners();
            meatGo.onClick.AddListener(()=>
            {
                UIManager.ShowPop(new PopData(true, GameManager.data.currentReporterHero.Name, "肉库存供给不足会造成居民健康下降（健康会影响人口自然增长），外出捕猎、发展养殖场等可以增加肉的收入保证部落的肉开销",
                    GameManager.data.currentReporterHero.id, PopType.hero));
            });
        }
        else
        {
            meat.color = Color.black;
            meatGo.gameObject.SetActive(false);
        }

        // Luck, order and health share a threshold of 60, but luck gets no help button.
        if(attributeData.luck < 60)
        {
            luck.color = Color.red;
        }
        else
        {
            luck.color = Color.black;
        }

        if(attributeData.police < 60)
        {
            police.color = Color.red;
            policeDot.gameObject.SetActive(true);
            policeDot.onClick.RemoveAllListeners();
            policeDot.onClick.AddListener(()=>
            {
                 UIManager.ShowPop(new PopData(true, GameManager.data.currentReporterHero.Name, "治安低会影响部落风气，可能会导致纠纷甚至暴乱",
                    GameManager.data.currentReporterHero.id, PopType.hero));
            });

        }
        else
        {
            police.color = Color.black;
            policeDot.gameObject.SetActive(false);
        }

        if(attributeData.health < 60)
        {
            health.color = Color.red;
            healthDot.gameObject.SetActive(true);
            healthDot.onClick.RemoveAllListeners();
            healthDot.onClick.AddListener(()=>
            {
                UIManager.ShowPop(new PopData(true, GameManager.data.currentReporterHero.Name, "健康低会影响部落的出生死亡率，太低呈现人口负增长，甚至瘟疫蔓延",
                    GameManager.data.currentReporterHero.id, PopType.hero));
            });
        }
        else
        {
            health.color = Color.black;
            healthDot.gameObject.SetActive(false);
        }
    }
}
