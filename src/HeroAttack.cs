/*
 * Resolves a piece's basic attack. DoAttack starts the Doing coroutine, then at once computes
 * damage from the attacker's and its current target's hero data, applies it through target.Damage
 * and logs it. After attackTime, Doing calls CheckDoSkill, which inspects the three skill slots
 * and sends the piece back with StateMachine(enemyState.walkBack). Both methods are virtual, so
 * subclasses can override them.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.SceneManagement;

/// <summary>
/// 英雄攻击类
/// </summary>
public class HeroAttack : MonoBehaviour
{
    /// <summary>
    /// Delay in seconds before CheckDoSkill; WaitForSeconds uses scaled time, so speed-ups shorten
    /// it.
    /// </summary>
    public float attackTime = 0.5f;

    // 攻击的方法
    public virtual void DoAttack()
    {
        // 真正干活的方法
        StartCoroutine("Doing");

        var me = GetComponent<HeroSpirite>().data.data;
        // The HeroSpirite target must already be set before DoAttack runs.
        var other = GetComponent<HeroSpirite>().target.data.data;

        float meHp = me.hp;
        float meAtk = me.attack;
        float meSmart = me.smart;
        float meSpeed = me.speed;

        float otherHp = other.hp;
        float otherDef = other.def;
        float otherSmart = other.smart;
        float otherSpeed = other.speed;

        // 基础伤害
        float absDmg = meHp * 0.2f;
        if (absDmg > otherHp)
        {
            absDmg = otherHp;
        }

        // 血量差
        float hpGap = (meHp - otherHp) * 0.05f;
        if (hpGap < -absDmg * 0.5f)
        {
            hpGap = -absDmg * 0.5f;
        }

        if (hpGap > absDmg * 3f)
        {
            hpGap = absDmg * 3f;
        }

        // 攻防差
        float atkGap = (meAtk - otherDef) / 100f * 1.6f * absDmg;
        if (atkGap < -absDmg * 0.5f)
        {
            atkGap = -absDmg * 0.5f;
        }

        // 智力差
        float smtGap = (meSmart - otherSmart) / 100f * 0.4f * absDmg;
        if (smtGap < -absDmg * 0.2f)
        {
            smtGap = -absDmg * 0.2f;
        }

        // 速度差
        float luckGap = (meSpeed - otherSpeed) / 100f * 0.1f * absDmg;
        if (luckGap < -absDmg * 0.05f)
        {
            luckGap = -absDmg * 0.05f;
        }

        // Example: hp 1000 against 800, attack 60 against defence 40, equal smart, speed 50
        // against 40. Base 200, hp term 10, attack term 64, smart term 0, speed term 2, giving
        // 276.
        float dmg = absDmg + hpGap + atkGap + smtGap + luckGap;
        int damage = (int)dmg;
        // Any result of 10 or less, negative ones included, is replaced by a random 1 to 9.
        if (damage <= 10)
        {
            damage = UnityEngine.Random.Range(1, 10);
        }

        print(me.Name + "ko" + other.Name + meHp + "absDmg+" + absDmg + "+" + $"dmg1{dmg}" +
              $"absDmg{absDmg} hpGap {hpGap}+ atkGap {atkGap}+ smtGap{smtGap} + luckGap{luckGap} =>" + dmg);

        // Damage lands right away; only the walk back waits for the coroutine.
        GetComponent<HeroSpirite>().target.Damage(damage);
        GameMsgWindow.Instance.Add($"【{me.Name}】普通攻击对【{other.Name}】造成{damage}点伤害",
            GetComponent<HeroSpirite>().isMe, false);
    }

    /// <summary>
    /// 攻击逻辑
    /// </summary>
    /// <returns></returns>
    IEnumerator Doing()
    {
        yield return new WaitForSeconds(attackTime);
        CheckDoSkill();
    }

    
    /// <summary>
    /// 检查技能
    /// </summary>
    public virtual void CheckDoSkill()
    {

        if (!string.IsNullOrEmpty(GetComponent<HeroSpirite>().data.data.skill_1.id))
        {
            var type = GetComponent<HeroSpirite>().data.data.skill_1.type;
            switch (type)
            {
                 
                case SkillType.atk:
                    break;
            }
        }

        if (!string.IsNullOrEmpty(GetComponent<HeroSpirite>().data.data.skill_2.id))
        {
            var type = GetComponent<HeroSpirite>().data.data.skill_2.type;
            switch (type)
            {
           
                case SkillType.atk:
                    break;
            }
        }

        if (!string.IsNullOrEmpty(GetComponent<HeroSpirite>().data.data.skill_3.id))
        {
            var type = GetComponent<HeroSpirite>().data.data.skill_3.type;
            switch (type)
            {

                case SkillType.atk:
                    break;
            }
        }
       
        // The piece always walks back after the skill checks.
        Back();
    }

    // 回退阵型
    void Back()
    {
        GetComponent<HeroSpirite>().StateMachine(enemyState.walkBack);
    }
}
