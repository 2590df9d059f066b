/*
 * Tracks a battle hero's troop count, which Init sets from the hero's data hp, and turns each
 * change into UI and effects. GetDamage treats positive amounts as damage and negative ones as
 * healing. It reports the change to BattleManager, spawns a floating number and a hurt or heal
 * effect, and calls Dead when hp reaches zero. Dead passes the death on to HeroSpirite, to the
 * optional HeroAnim and AudioItem components, and to the OnDead listeners.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class HeroHealth : MonoBehaviour
{
    public GameObject addHpFbx;
    public GameObject damageHpFbx;
    public healthType type;
    public RawImage icon;
    public Text hpTxt;
    public UnityEvent OnDead;
    public int currentHp;

    public void Init()
    {
        // Init must run after HeroSpirite has its data, because both the starting hp and the icon
        // are read from it.
        currentHp = GetComponent<HeroSpirite>().data.data.hp;
        RefreshUI();
        icon.texture = Resources.Load<Texture>(Const.heroIconFloderPath + GetComponent<HeroSpirite>().data.data.id);
    }

    /*恢复或损失兵力*/
    public void GetDamage(int number)
    {
        // Damage is capped at the remaining hp, so GetDamage cannot push currentHp below zero.
        // With 30 hp left, a hit of 50 becomes 30, hp drops to 0 and Dead runs. Healing amounts
        // pass through unchanged.
        if (currentHp - number < 0)
        {
            number = currentHp;
        }
        BattleManager.Instance.AddHpUI(number,GetComponent<HeroSpirite>().isMe);
        currentHp -= number;
        var fbx = Resources.Load<GameObject>(Const.gamePrefabFloder + "damageUI");
        var damageUI = Instantiate(fbx, gameObject.transform.position, Quaternion.identity);
        damageUI.GetComponent<DamageUI>().Init(number);

        /*是否受伤?回血?*/
        if (number > 0)
        {
            // Only a positive amount plays the hurt effect, the shake tween and the sound. Zero or
            // a heal takes the else branch.
            var damage = Instantiate(damageHpFbx, gameObject.transform.position, Quaternion.identity);
            Destroy(damage, 1f);
            GetComponent<DG.Tweening.DOTweenAnimation>().DORestart();
            AudioManager.Instance.PlayEfmMult("dmg");
        }
        else
        {
            var add = Instantiate(addHpFbx, gameObject.transform);
            Destroy(add, 1f);
        }


        if (currentHp <= 0)
        {
            currentHp = 0;
            Dead();
        }
        RefreshUI();
    }

    //死了
    public void Dead()
    {
        AudioManager.Instance.PlayEfmMult("dead");
        GetComponent<HeroSpirite>().StateMachine(enemyState.dead);
        if (GetComponent<HeroAnim>() != null)
        {
            GetComponent<HeroAnim>().ChangeState(AnimState.dead);
        }
        if (GetComponent<AudioItem>())
        {
            GetComponent<AudioItem>().PlayEfm(AudioItemType.dead);
        }

        if (OnDead != null)
        {
            OnDead.Invoke();
        }
    }
    void RefreshUI()
    {
        hpTxt.text = currentHp.ToString();
    }


    void DestroyThis()
    {
    }
}

[System.Serializable]
public class HealthData
{
    public int id;
    public int hp;
}
