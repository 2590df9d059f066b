/*
 * Drives one hero in battle through a small state machine and applies the skills that hit it. A
 * turn starts with DoAttack. A living hero asks BattleManager for a target by its grid X, Y and
 * side, rolls each of its three skills, and after 2.5 seconds switches to walkTo. HeroMove then
 * walks it to attack and later back to idle. ExecuteDebuff and ExecuteBuff change troops through
 * HeroHealth and stats on the hero's own HeroData, and each posts a battle-report line to
 * GameMsgWindow. Once isDead is set, DoAttack and both Execute methods return at once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HeroSpirite : MonoBehaviour
{
    /// <summary>
    /// HeroMove reads this every frame. StateMachine is the path that also updates the animation
    /// and triggers the attack and the death.
    /// </summary>
    public enemyState state;
    /// <summary>
    /// Holds the grid cell plus the hero's stats and skills in data.data. The Execute methods
    /// change these stats in place.
    /// </summary>
    public DotData data = new DotData();
    public bool isDead;
    /// <summary>
    /// Marks which side the hero fights for. It is passed to target lookup, skills, the health UI
    /// and the battle report.
    /// </summary>
    public bool isMe;
    /// <summary>
    /// FindTarget sets this each turn. HeroMove's Update checks it for null before walking.
    /// </summary>
    public HeroSpirite target;//攻击目标


    public virtual void Init(DotData d)
    {
        // Init must run while the hero stands on its start cell, because the current position
        // becomes HeroMove's home point. HeroHealth.Init reads hp from the data assigned here.
        data = d;
        GetComponent<HeroMove>().originPos = gameObject.transform.position;
        GetComponent<HeroHealth>().Init();
    }

    //寻找目标
    void FindTarget()
    {
        // BattleManager chooses the target from this hero's cell and side. Skills aimed at the
        // enemy then read the target's X and Y.
        target = BattleManager.Instance.GetTarget(data.X, data.Y, isMe);
        /*检查放技能*/
        CheckDoSkill();

    }

    //状态机
    public virtual void StateMachine(enemyState s)
    {
        // The state is stored before the switch, so HeroAttack.DoAttack and other code reached
        // from the cases already sees the new state. HeroAnim is optional, but the attack case
        // needs HeroAttack.
        state = s;
        switch (state)
        {
            case enemyState.idle:
                if (GetComponent<HeroAnim>())
                    GetComponent<HeroAnim>().ChangeState(AnimState.idle);
                break;
            case enemyState.walkTo:
                if (GetComponent<HeroAnim>())
                    GetComponent<HeroAnim>().ChangeState(AnimState.moveTo);
                break;
            case enemyState.walkBack:
                if (GetComponent<HeroAnim>())
                    GetComponent<HeroAnim>().ChangeState(AnimState.moveBack);
                break;
            case enemyState.attack:
                GetComponent<HeroAttack>().DoAttack();
                if (GetComponent<HeroAnim>())
                    GetComponent<HeroAnim>().ChangeState(AnimState.attack);
                break;
            case enemyState.dead:
                if (GetComponent<HeroAnim>())
                    GetComponent<HeroAnim>().ChangeState(AnimState.dead);
                // Dead only sets the flag here. HeroHealth.Dead is what reaches this case.
                Dead();
                break;
            default:
                break;
        }
    }


    /*发起进攻*/
    public void DoAttack()
    {
        // A dead hero starts no turn: no target, no skill roll and no walk.
        if (isDead)
        {
            return;
        }
        FindTarget();

    }

    IEnumerator RoundStartWaiting()
    {
        // A fixed pause between the skill roll and the walk toward the target.
        yield return new WaitForSeconds(2.5f);
        StateMachine(enemyState.walkTo);
    }


    /*检查释放技能*/
    void CheckDoSkill()
    {
        // A skill slot counts as empty when its id is null or empty. The chance is gailv plus a
        // fifth of speed, compared with an integer roll from 0 to 99. For example, gailv 30 and
        // speed 50 give 40, which beats rolls 0 to 39, so the skill fires 40 times in 100. The
        // three skills roll independently, so zero to three can fire in one turn.
        if (!string.IsNullOrEmpty(data.data.skill_1.id))
        {
            float gailv = data.data.skill_1.gailv;//概率
            float outGailv = gailv + data.data.speed / 5f;
            float randomNum = Random.Range(0, 100);
            if (outGailv > randomNum)
            {
                //limit:AOE.攻击自身-攻击目标-敌方全体-我方全体
                switch (data.data.skill_1.type)
                {
                    // Self and self-area skills stamp this hero's cell on the skill, and enemy
                    // single and enemy-area skills stamp the target's cell. The all-unit kinds
                    // leave thisX and thisY as they were. DoSkill then receives the skill carrying
                    // those coordinates, and ShowSkillUI announces it.
                    case SkillType.meSingle:
                        data.data.skill_1.thisX = data.X;
                        data.data.skill_1.thisY = data.Y;
                        BattleManager.Instance.DoSkill(data.data.skill_1, isMe, data.data);
                        BattleManager.Instance.ShowSkillUI(data.data.skill_1, data.data.id);
                        break;
                    case SkillType.meAll:
                        BattleManager.Instance.DoSkill(data.data.skill_1, isMe, data.data);
                        BattleManager.Instance.ShowSkillUI(data.data.skill_1, data.data.id);
                        break;
                    case SkillType.meRound:
                        data.data.skill_1.thisX = data.X;
                        data.data.skill_1.thisY = data.Y;
                        BattleManager.Instance.DoSkill(data.data.skill_1, isMe, data.data);
                        BattleManager.Instance.ShowSkillUI(data.data.skill_1, data.data.id);
                        break;
                    case SkillType.enemySingle:
                        // This reads the target that FindTarget set just before the roll.
                        data.data.skill_1.thisX = target.data.X;
                        data.data.skill_1.thisY = target.data.Y;
                        BattleManager.Instance.DoSkill(data.data.skill_1, isMe, data.data);
                        BattleManager.Instance.ShowSkillUI(data.data.skill_1, data.data.id);
                        break;
                    case SkillType.eRound:
                        data.data.skill_1.thisX = target.data.X;
                        data.data.skill_1.thisY = target.data.Y;
                        BattleManager.Instance.DoSkill(data.data.skill_1, isMe, data.data);
                        BattleManager.Instance.ShowSkillUI(data.data.skill_1, data.data.id);
                        break;
                    case SkillType.eAll:
                        BattleManager.Instance.DoSkill(data.data.skill_1, isMe, data.data);
                        BattleManager.Instance.ShowSkillUI(data.data.skill_1, data.data.id);
                        break;
                    default:
                        break;
                }
            }
        }
        //------------------------
        // Same chance roll as skill 1.
        if (!string.IsNullOrEmpty(data.data.skill_2.id) && data.data.skill_2.gailv + data.data.speed / 5f > Random.Range(0, 100))
        {
            //limit:AOE.攻击自身-攻击目标-敌方全体-我方全体
            switch (data.data.skill_2.type)
            {
                case SkillType.meSingle:
                    data.data.skill_2.thisX = data.X;
                    data.data.skill_2.thisY = data.Y;
                    BattleManager.Instance.DoSkill(data.data.skill_2, isMe, data.data);
                    BattleManager.Instance.ShowSkillUI(data.data.skill_2, data.data.id);
                    break;
                case SkillType.meAll:
                    BattleManager.Instance.DoSkill(data.data.skill_2, isMe, data.data);
                    BattleManager.Instance.ShowSkillUI(data.data.skill_2, data.data.id);
                    break;
                case SkillType.meRound:
                    data.data.skill_2.thisX = data.X;
                    data.data.skill_2.thisY = data.Y;
                    BattleManager.Instance.DoSkill(data.data.skill_2, isMe, data.data);
                    BattleManager.Instance.ShowSkillUI(data.data.skill_2, data.data.id);
                    break;
                case SkillType.enemySingle:
                    data.data.skill_2.thisX = target.data.X;
                    data.data.skill_2.thisY = target.data.Y;
                    BattleManager.Instance.DoSkill(data.data.skill_2, isMe, data.data);
                    BattleManager.Instance.ShowSkillUI(data.data.skill_2, data.data.id);
                    break;
                case SkillType.eRound:
                    data.data.skill_2.thisX = target.data.X;
                    data.data.skill_2.thisY = target.data.Y;
                    BattleManager.Instance.DoSkill(data.data.skill_2, isMe, data.data);
                    BattleManager.Instance.ShowSkillUI(data.data.skill_2, data.data.id);
                    break;
                case SkillType.eAll:
                    BattleManager.Instance.DoSkill(data.data.skill_2, isMe, data.data);
                    BattleManager.Instance.ShowSkillUI(data.data.skill_2, data.data.id);
                    break;
                default:
                    break;
            }
        }
        //----------------------
        // Same chance roll as skill 1.
        if (!string.IsNullOrEmpty(data.data.skill_3.id) && data.data.skill_3.gailv + data.data.speed / 5f > Random.Range(0, 100))
        {
            //limit:AOE.攻击自身-攻击目标-敌方全体-我方全体
            switch (data.data.skill_3.type)
            {
                case SkillType.meSingle:
                    data.data.skill_3.thisX = data.X;
                    data.data.skill_3.thisY = data.Y;
                    BattleManager.Instance.DoSkill(data.data.skill_3, isMe, data.data);
                    BattleManager.Instance.ShowSkillUI(data.data.skill_3, data.data.id);
                    break;
                case SkillType.meAll:
                    BattleManager.Instance.DoSkill(data.data.skill_3, isMe, data.data);
                    BattleManager.Instance.ShowSkillUI(data.data.skill_3, data.data.id);
                    break;
                case SkillType.meRound:
                    data.data.skill_3.thisX = data.X;
                    data.data.skill_3.thisY = data.Y;
                    BattleManager.Instance.DoSkill(data.data.skill_3, isMe, data.data);
                    BattleManager.Instance.ShowSkillUI(data.data.skill_3, data.data.id);
                    break;
                case SkillType.enemySingle:
                    data.data.skill_3.thisX = target.data.X;
                    data.data.skill_3.thisY = target.data.Y;
                    BattleManager.Instance.DoSkill(data.data.skill_3, isMe, data.data);
                    BattleManager.Instance.ShowSkillUI(data.data.skill_3, data.data.id);
                    break;
                case SkillType.eRound:
                    data.data.skill_3.thisX = target.data.X;
                    data.data.skill_3.thisY = target.data.Y;
                    BattleManager.Instance.DoSkill(data.data.skill_3, isMe, data.data);
                    BattleManager.Instance.ShowSkillUI(data.data.skill_3, data.data.id);
                    break;
                case SkillType.eAll:
                    BattleManager.Instance.DoSkill(data.data.skill_3, isMe, data.data);
                    BattleManager.Instance.ShowSkillUI(data.data.skill_3, data.data.id);
                    break;
                default:
                    break;
            }
        }
        // The coroutine is started by name, so the string must match RoundStartWaiting. It runs
        // whether or not any skill fired.
        StartCoroutine("RoundStartWaiting");
    }


    /*我死了 派对结束*/
    public virtual void Dead()
    {
        // Only the flag is set here. Animation, sound and OnDead come from HeroHealth.Dead.
        isDead = true;
    }

    //受伤计算
    public virtual void Damage(int number)
    {
        // Positive numbers hurt and negative numbers heal, as HeroHealth.GetDamage handles them.
        GetComponent<HeroHealth>().GetDamage(number);
    }

    /// <summary>
    /// Applies an enemy skill d cast by hero h. A positive d.hp only switches damage on; the amount
    /// comes from the stat gaps between h and this hero. The stat reductions apply even when there
    /// is no damage.
    /// </summary>
    public virtual void ExecuteDebuff(SkillData d, HeroData h)
    {
        /*debuff*/
        if (isDead)
        {
            return;
        }
        //掉血
        int finalNum = 0;
        if (d.hp > 0)
        {
            float oriHp = data.data.hp;
            float oriDef = data.data.def;
            float oriSmrt = data.data.smart;
            float oriLuk = data.data.speed;

            float eHp = h.hp;
            float eAtk = h.attack;
            float eSmrt = h.smart;
            float eLuk = h.speed;

            float absDmg = eHp * 0.2f;//被动伤害的基准为2成血
            if (absDmg > oriHp)
            {
                absDmg = oriHp;
            }//当对方伤害高于自身伤害时，最高为自身血量

            // hpGap is bounded on both sides, but the attack, smart and speed gaps have only lower
            // bounds, so a far stronger caster can add much more than the base.
            float hpGap = (eHp - oriHp) * 0.05f;//兵力差距影响 5%
            if (hpGap < -(absDmg * 0.5f))
            {
                hpGap = -(absDmg * 0.5f);//最高为-50%
            }
            if (hpGap > (absDmg * 3))
            {
                hpGap = absDmg * 3;//最高为+300%
            }

            float atkGap = (eAtk - oriDef) / 100 * 0.4f * absDmg;//满分攻；属性40%
            if (atkGap < -absDmg * 0.2f)
            {
                atkGap = -absDmg * 0.2f;//最高下伤20%
            }

            float smtGap = (eSmrt - oriSmrt) / 100 * 1.6f * absDmg;//满智慧;属性160%
            if (smtGap < -absDmg * 0.5f)
            {
                smtGap = -absDmg * 0.5f;//最高下伤50%
            }

            float lukGap = (eLuk - oriLuk) / 100 * 0.1f * absDmg;//满运气;属性10%
            if (lukGap < -absDmg * 0.05f)
            {
                lukGap = -absDmg * 0.05f;//最高下伤5%
            }

            // Example: this hero has hp 1000, def 50, smart 60 and speed 40, and the caster has hp
            // 2000, attack 80, smart 90 and speed 50. That gives absDmg 400, hpGap 50, atkGap 48,
            // smtGap 192 and lukGap 4, for a total of 694.
            float dmgIndex = absDmg + hpGap + atkGap + smtGap + lukGap;


            print(d.Name + ":" + h.Name
                + oriHp + "的血+" + d.hp + "的buff+"
                + string.Format("dmg1_ab{0}", dmgIndex)
                + string.Format("absDmg{0} hpGap {1}+ atkGap {2}+ smtGap{3} + luckGap{4} =>",
                absDmg, hpGap, atkGap, smtGap, lukGap)
                + dmgIndex);

            // The result is truncated to int. Any result of 10 or less is replaced by a random 1
            // to 9, because the int overload of Random.Range excludes its upper bound.
            finalNum = (int)dmgIndex;
            if (finalNum <= 10)
            {
                finalNum = Random.Range(1, 10);
            }
            Damage(finalNum);
        }
        // Stat losses are subtracted from this hero's own data, and each is floored at zero just
        // below.
        data.data.attack -= d.atk;
        data.data.def -= d.def;
        data.data.smart -= d.smrt;
        data.data.speed -= d.luck;
        /*准备最小值校验*/
        if (data.data.attack < 0)
        {
            data.data.attack = 0;
        }
        if (data.data.def < 0)
        {
            data.data.def = 0;
        }
        if (data.data.smart < 0)
        {
            data.data.smart = 0;
        }
        if (data.data.speed < 0)
        {
            data.data.speed = 0;
        }

        /*战报结算*/
        string msg = "【宝物】由于受到·" + d.Name + "·的作用，自身的";

        /*自身数字减的*/
        if (d.atk != 0)
        {
            // The report lists only the non-zero parts. The troop part shows finalNum, the damage
            // actually dealt.
            msg += string.Format("攻击-{0}", d.atk);
        }
        if (d.def != 0)
        {
            msg += string.Format("防御-{0}", d.def);
        }
        if (d.smrt != 0)
        {
            msg += string.Format("智慧-{0}", d.smrt);
        }
        if (d.luck != 0)
        {
            msg += string.Format("运气-{0}", d.luck);
        }
        if (d.hp != 0)
        {
            msg += string.Format("兵力-{0}", finalNum);
        }
        GameMsgWindow.Instance.Add(msg, isMe, true);
    }


    /// <summary>
    /// Applies an allied skill d cast by h. A positive d.hp heals a share of this hero's maxHp,
    /// scaled by the caster's smart. The stat gains are added to this hero's data.
    /// </summary>
    public virtual void ExecuteBuff(SkillData d, HeroData h)
    {
        /*buff*/
        if (isDead)
        {
            return;
        }
        //回血
        int finalNum = 0;
        if (d.hp > 0)
        {
            float oriHp = data.data.maxHp;
            float eSmrt = h.smart;

            // Example: d.hp 50 gives 40 * 50 / 10000 = 0.2. Smart 80 makes the factor 1.0, and
            // each point above 80 adds 0.5%, so smart 100 gives 1.1. With maxHp 1000, the heal is
            // 0.2 * 1.1 * 1000 = 220.
            float dmgValue = 40f * d.hp / 10000f;//*回复对方技能*
            float dmgSmrt = (0.5f * (h.smart - 80f) + 100f) / 100f;
            float dmg = dmgValue * dmgSmrt * oriHp;
            print(d.Name + ":" + h.Name
                + oriHp + "的血+" + d.hp + "的buff+"
                + eSmrt + string.Format("的智慧dmg_value{0}dmg_smrt{1}:percent{2}=>", dmgValue, dmgSmrt, dmgValue * dmgSmrt)
                + dmg);
            finalNum = (int)dmg;
            if (finalNum <= 10)
            {
                finalNum = Random.Range(1, 10);
            }
            // The amount is passed negative, so GetDamage raises currentHp.
            Damage(-finalNum);
        }
        data.data.attack += d.atk;
        data.data.def += d.def;
        data.data.smart += d.smrt;
        data.data.speed += d.luck;

        /*战报结算*/
        string msg = "【宝物】由于受到·" + d.Name + "·的作用，自身的";

        /*自身数字加的*/
        if (d.atk != 0)
        {
            msg += string.Format("攻击+{0}", d.atk);
        }
        if (d.def != 0)
        {
            msg += string.Format("防御+{0}", d.def);
        }
        if (d.smrt != 0)
        {
            msg += string.Format("智慧+{0}", d.smrt);
        }
        if (d.luck != 0)
        {
            msg += string.Format("运气+{0}", d.luck);
        }
        // Unlike the debuff report, the troop part appears only when healing actually happened.
        if (finalNum != 0)
        {
            msg += string.Format("兵力+{0}", finalNum);
        }



        GameMsgWindow.Instance.Add(msg, isMe, true);
    }


}
