/*
 * Runs a single battle scene. Awake takes the enemy and squad data from GameManager's bridge
 * fields. Init sums each side's hp, spawns a HeroSpirite on every grid Dot whose X and Y match a
 * hero, builds the skill icons and wires the buttons. After two popups, MeRound starts round one.
 * Turns alternate: every piece of a side gets DoAttack, and CheckOneRoundOver(isMe) hands over
 * once that side's living pieces are all back to normal. GameWin, GameOver and a confirmed Back
 * write experience, hp and relationship changes into GameManager.data, store a summary string and
 * load the main scene.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Events;

public class BattleManager : MonoBehaviour
{
    /// <summary>
    /// 返回
    /// </summary>
    public TouchMove exitBtn;
    /// <summary>
    /// 速度
    /// </summary>
    public TouchMove speedBtn;
    // 单例
    public static BattleManager Instance;

    // 我方角色
    public GameObject meHeroGo;
    // 敌方角色
    public GameObject EnemyHeroGo;

    // 技能UI
    public GameObject meSkillGo;
    // 技能部分的容器
    public GameObject meSkillContainer;

    // 敌人的技能UI
    public GameObject eSkillGo;

    /// <summary>
    /// Parent for the enemy skill icons that InitSkill creates from eSkillGo.
    /// </summary>
    public GameObject eSkillContainer;


    // 我方血条
    public Image meBar;
    // 敌方血条
    public Image eBar;

    // 我方血量
    public Text meHpTxt;
    // 敌方血量
    public Text eHpTxt;

    //回合数量
    public Text roundTxt;

    // 当前总血量
    int meTotalHp;
    /// <summary>
    /// Sum of the enemy heroes' data hp taken in Init; it is the denominator of the enemy bar and
    /// the basis of the experience reward.
    /// </summary>
    int eTotalHp;

    // 当前剩余血量
    int meCurrentHp;
    /// <summary>
    /// Changed only through AddHpUI, which keeps it from going below zero.
    /// </summary>
    int eCurrentHp;
    // 当前回合
    int currentRound;

    // 我方实例
    public List<HeroSpirite> meInstance = new List<HeroSpirite>();

    // 敌方实例
    public List<HeroSpirite> eInstance = new List<HeroSpirite>();

    //是否进行了游戏
    public bool isBattle = false;

    // 敌人数据
    public EnemyData eData;
    //我方战队数据
    public List<DotData> meHerosData;

    // 战场格子
    public List<GameObject> dotsMe;

    /// <summary>
    /// Enemy grid cells; each needs a Dot component, whose X and Y are matched against EnemyData
    /// hero positions in InitPosition.
    /// </summary>
    public List<GameObject> dotEnemy;

    // 技能图片UI
    public GameObject skillUIItem;
    //技能图片的容器
    public GameObject skillContainer;

    /// <summary>
    /// Retreat button handler. A confirmed retreat settles experience, hp and relationship the same
    /// way a finished battle does, then returns to the main scene.
    /// </summary>
    public void Back()
    {
        // From round 11 on, retreat is refused: only an enemy popup is shown, with null callbacks,
        // and the game is not paused.
        if (currentRound > 10)
        {
            UIManager.ShowPop(new PopData(true,
                eData.Name,
                "没有撤退可言",
                eData.id,
                PopType.friend,
                null,
                "好的吧",
                "不了",
                null));
            return;
        }

        // Pauses the game while the confirmation is open; the cancel callback and the final
        // popup's confirm both set timeScale back to 1.
        Time.timeScale = 0;
        UIManager.ShowPop(new PopData(false, GameManager.data.currentReporterHero.Name, "全军撤退？",
            GameManager.data.currentReporterHero.id,
            PopType.hero,
            () =>
            {
                // Collects the summary lines that end up in GameManager.BattleOverBridgeData.
                string resStr = "";

                //计算一下经验 和血量
                var totalExp = (eTotalHp - eCurrentHp) / 100;
                // Experience is the enemy hp removed divided by 100, split by integer division:
                // enemy total 5000 and current 2300 give 27, so with 4 heroes each gets 6 and the
                // remaining 3 are dropped.
                int expEach = totalExp / meHerosData.Count;
                resStr += "本次部队获得总经验值：" + totalExp + "\n";

                // 将飞行兵的经验通给战棋兵里的数据
                foreach (var item in meInstance)
                {
                    // Matches each spawned piece to its persistent hero record by id;
                    // item.data.data is the hero data the piece was initialised with.
                    foreach (var data in GameManager.data.heros)
                    {
                        if (data.id == item.data.data.id)
                        {
                            data.exp += expEach;
                            int hp = item.GetComponent<HeroHealth>().currentHp;
                            // The live HeroHealth hp is written back, capped at 1.2 times maxHp
                            // here and in GameWin (GameOver caps at maxHp): maxHp 500 and live 700
                            // store 600.
                            if(hp > data.maxHp * 1.2){
                                hp = (int)(data.maxHp* 1.2);
                            }
                            data.hp = hp;//HeroHealth
                        }                       
                    }
                }

                // 将敌人对象里的数据更新
                foreach (var item in GameManager.data.enemies)
                {
                    if (item.id == eData.id)
                    {
                        // Integer Random.Range excludes its upper bound, so the relationship drops
                        // by 15 to 29.
                        int ran = UnityEngine.Random.Range(15, 30);
                        item.relationshipValue -= ran;
                        resStr += "本次与" + eData.Name + "关系下降：" + ran + "\n";
                    }
                }

                // The ?? "" fallbacks keep a null enemy name or id out of the popup.
                UIManager.ShowPop(new PopData(true, eData.Name ?? "", "算你跑得快",
                    eData.id ?? "",
                    PopType.friend,
                    () =>
                    {
                        // Time is resumed before the scene change starts, because the game has
                        // been paused since the first popup.
                        Time.timeScale = 1;
                        Util.LoadGap(() =>
                        {
                            SceneManager.LoadScene("main");
                            AudioManager.Instance.PlayEfm("gapover");
                        });
                        // Kept in a static GameManager field, so the summary outlives this scene.
                        GameManager.BattleOverBridgeData = resStr;
                    },
                    "好的吧",
                    "不了",
                    null));
            },
            "是的",
            "不",
            () => { Time.timeScale = 1; }
        ));
    }


    /// <summary>
    /// Keyboard speed keys: W sets normal speed and Z sets five times speed. Neither checks
    /// speedActived or updates timeSpeedTxt or currentSpeedIndex.
    /// </summary>
    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.W))
        {
            Time.timeScale = 1;
        }

        if (Input.GetKeyDown(KeyCode.Z))
        {
            Time.timeScale = 5;
        }
    }

    private void Awake()
    {
        // Assigned before Init, so the instance is already set while Init spawns pieces and skill
        // icons.
        Instance = this;

        // 读取数据
        eData = GameManager.enemyBridgeData as EnemyData;
        // Both bridge values are read with 'as', so data of the wrong type becomes null here.
        meHerosData = GameManager.meBridgeData as List<DotData>;

        // 初始化点亮格子
        Init();

        // 弹窗提示应战
        UIManager.ShowPop(new PopData(true, eData.Name, "你找死", eData.id, PopType.friend,
            () =>
            {
                // The first round begins only when the player confirms both popups in turn; Awake
                // never calls MeRound directly.
                UIManager.ShowPop(new PopData(true, eData.Name, "看着吧",
                    eData.id,
                    PopType.friend,
                    () => { MeRound(); },
                    "好的吧", "不了", null));
            },
            "好的吧", "不了", null
        ));
    }

    // 初始化
    public void Init()
    {
        // Marks the battle running; MeRound and EnemyRound play the turn sound only while this is
        // true, and GameWin and GameOver clear it.
        isBattle = true;
        // 当前回合
        currentRound = 1;

        // Totals are reset before summing, so a repeated Init does not add to earlier sums.
        meTotalHp = 0;
        eTotalHp = 0;

        foreach (var item in meHerosData)
        {
            // Uses each hero's current data hp, not maxHp, so a hero that enters wounded adds less
            // to the total.
            meTotalHp += item.data.hp;
        }

        foreach (var item in eData.heros)
        {
            eTotalHp += item.data.hp;
        }

        // Both sides start at their totals, so both bars start full.
        meCurrentHp = meTotalHp;

        eCurrentHp = eTotalHp;

        // A zero amount only redraws the bar and text without changing hp.
        AddHpUI(0, true);
        AddHpUI(0, false);

        // 点亮战棋点
        InitPosition();

        InitSkill();


        // Clearing the listeners first keeps a repeated Init from stacking duplicate Back and
        // SpeedBtn handlers.
        exitBtn.onClick.RemoveAllListeners();
        exitBtn.onClick.AddListener(Back);
        speedBtn.onClick.RemoveAllListeners();
        speedBtn.onClick.AddListener(SpeedBtn);
    }

    /// <summary>
    /// Spawns a SkillAnim banner for skill d and hero id n under skillContainer; the banner
    /// destroys itself after two seconds.
    /// </summary>
    public void ShowSkillUI(SkillData d, string n)
    {
        var skillUI = Instantiate(skillUIItem, skillContainer.transform);
        skillUI.SetActive(true);
        skillUI.GetComponent<SkillAnim>().Init(d, n);
    }

    /// <summary>
    /// Returns the first living player piece at (x, y), skipping dead ones; null if there is none,
    /// which callers must handle.
    /// </summary>
    private HeroSpirite FindSpiriteMe(int x, int y)
    {
        foreach (var item in meInstance)
        {
            if (item.data.X == x && item.data.Y == y && !item.isDead)
            {
                return item;
            }
        }

        return null;
    }

    /// <summary>
    /// Enemy counterpart of FindSpiriteMe, searching eInstance.
    /// </summary>
    private HeroSpirite FindSpiriteEnemy(int x, int y)
    {
        foreach (var item in eInstance)
        {
            if (item.data.X == x && item.data.Y == y && !item.isDead)
            {
                return item;
            }
        }

        return null;
    }

    /// <summary>
    /// 添加血量ui
    /// </summary>
    /// <param name="num"></param>
    /// <param name="isMe"></param>
    public void AddHpUI(int num, bool isMe)
    {
        // num is the amount subtracted. It is clamped so hp stops at zero: current 30 and num 50
        // make num 30 and current 0.
        if (isMe)
        {
            if (meCurrentHp - num <= 0)
            {
                num = meCurrentHp;
            }

            meCurrentHp -= num;

            // The float cast avoids integer division, which would leave the bar at 0 until hp is
            // full.
            meBar.fillAmount = (float)meCurrentHp / meTotalHp;
            meHpTxt.text = meCurrentHp + "/" + meTotalHp;
        }
        else
        {
            if (eCurrentHp - num <= 0)
            {
                num = eCurrentHp;
            }

            eCurrentHp -= num;

            eBar.fillAmount = (float)eCurrentHp / eTotalHp;
            eHpTxt.text = eCurrentHp + "/" + eTotalHp;
        }
    }


    /// <summary>
    /// isMe true means a player piece is choosing among enemy pieces; false searches the player's
    /// pieces. Returns null when the whole opposing side is dead.
    /// </summary>
    public HeroSpirite GetTarget(int x, int y, bool isMe)
    {
        if (isMe)
        {
            // First pass: walks columns X 1 to 4 and on each column prefers row y, then y+1, then
            // y-1. For y 2 it checks (1,2), (1,3), (1,1), (2,2) and so on, returning the first
            // living piece.
            for (var i = 1; i < 5; i++)
            {
                if (FindSpiriteEnemy(i, y) != null)
                {
                    return FindSpiriteEnemy(i, y);
                }

                if (FindSpiriteEnemy(i, y + 1) != null)
                {
                    return FindSpiriteEnemy(i, y + 1);
                }

                if (FindSpiriteEnemy(i, y - 1) != null)
                {
                    return FindSpiriteEnemy(i, y - 1);
                }
            }
            print("check not found");
            // Fallback when those three rows are empty: scans the whole grid column by column,
            // rows 1 to 4, skipping row 4 on even columns.
            for (var i = 1; i < 5; i++)
            {
                for (var j = 1; j < 5; j++)
                {
                    if (i % 2 ==0 && j == 4) continue;
                    if (FindSpiriteEnemy(i, j) != null)
                    {
                        return FindSpiriteEnemy(i, j);
                    }
                }
            }
        }
        else
        {
            // Same two-pass search, this time over the player's pieces for an enemy attacker.
            for (var i = 1; i < 5; i++)
            {
                if (FindSpiriteMe(i, y) != null)
                {
                    return FindSpiriteMe(i, y);
                }

                if (FindSpiriteMe(i, y + 1) != null)
                {
                    return FindSpiriteMe(i, y + 1);
                }

                if (FindSpiriteMe(i, y - 1) != null)
                {
                    return FindSpiriteMe(i, y - 1);
                }
            }
            print("enemy not find");
            for (var i = 1; i < 5; i++)
            {
                for (var j = 1; j < 5; j++)
                {
                    if (i % 2 ==0 && j == 4) continue;
                    if (FindSpiriteMe(i, j) != null)
                    {
                        return FindSpiriteMe(i, j);
                    }
                }
            }
        }

        return null;
    }

    private void ReadyGameAnim()
    {
    }

    /// <summary>
    /// SkillType names are relative to the caster: me types hit the caster's own side and enemy/e
    /// types the other side. When isMe is false, the two piece lists swap roles. thisX and thisY
    /// give the skill's target cell.
    /// </summary>
    public void DoSkill(SkillData d, bool isMe, HeroData h)
    {
        if (isMe)
        {
            // 我方执行技能
            switch (d.type)
            {
                // The single-target cases call the piece directly, so the target cell must hold a
                // living piece.
                case SkillType.meSingle:
                    FindSpiriteMe(d.thisX, d.thisY).ExecuteBuff(d, h);
                    break;
                case SkillType.enemySingle:
                    FindSpiriteEnemy(d.thisX, d.thisY).ExecuteDebuff(d,  h);
                    break;
                case SkillType.meAll:
                    // The all-target cases go through the whole list, dead pieces included, since
                    // only FindSpirite* filters out the dead.
                    foreach (var item in meInstance)
                    {
                        item.ExecuteBuff(d,  h);
                    }

                    break;
                case SkillType.eAll:
                    foreach (var item in eInstance)
                    {
                        item.ExecuteDebuff(d,  h);
                    }

                    break;
                case SkillType.meRound:
                    // The round area is the target cell, the cells above and below it, and the
                    // four diagonal cells in the neighbouring columns. Cells without a living
                    // piece are skipped through ?.
                    FindSpiriteMe(d.thisX, d.thisY - 1)?.ExecuteBuff(d,  h);
                    FindSpiriteMe(d.thisX, d.thisY + 1)?.ExecuteBuff(d,  h);
                    FindSpiriteMe(d.thisX + 1, d.thisY + 1)?.ExecuteBuff(d,  h);
                    FindSpiriteMe(d.thisX + 1, d.thisY - 1)?.ExecuteBuff(d,  h);
                    FindSpiriteMe(d.thisX - 1, d.thisY + 1)?.ExecuteBuff(d,  h);
                    FindSpiriteMe(d.thisX - 1, d.thisY - 1)?.ExecuteBuff(d,  h);
                    FindSpiriteMe(d.thisX, d.thisY)?.ExecuteBuff(d,  h);

                    break;
                case SkillType.eRound:
                    FindSpiriteEnemy(d.thisX, d.thisY - 1)?.ExecuteDebuff(d,  h);
                    FindSpiriteEnemy(d.thisX, d.thisY + 1)?.ExecuteDebuff(d,  h);
                    FindSpiriteEnemy(d.thisX + 1, d.thisY + 1)?.ExecuteDebuff(d,  h);
                    FindSpiriteEnemy(d.thisX + 1, d.thisY - 1)?.ExecuteDebuff(d,  h);
                    FindSpiriteEnemy(d.thisX - 1, d.thisY + 1)?.ExecuteDebuff(d,  h);
                    FindSpiriteEnemy(d.thisX - 1, d.thisY - 1)?.ExecuteDebuff(d,  h);
                    FindSpiriteEnemy(d.thisX, d.thisY)?.ExecuteDebuff(d,  h);
                    break;
            }
        }
        else
        {
            // 敌方执行技能
            switch (d.type)
            {
                // Mirror of the player branch: the enemy's own-side skills act on eInstance and
                // its attacking skills on meInstance.
                case SkillType.meSingle:
                    FindSpiriteEnemy(d.thisX, d.thisY).ExecuteBuff(d,  h);
                    break;
                case SkillType.enemySingle:
                    FindSpiriteMe(d.thisX, d.thisY).ExecuteDebuff(d, h);
                    break;
                case SkillType.meAll:
                    foreach (var item in eInstance)
                    {
                        item.ExecuteBuff(d,  h);
                    }

                    break;
                case SkillType.eAll:
                    foreach (var item in meInstance)
                    {
                        item.ExecuteDebuff(d,  h);
                    }

                    break;
                case SkillType.meRound:
                    FindSpiriteEnemy(d.thisX, d.thisY - 1)?.ExecuteBuff(d,  h);
                    FindSpiriteEnemy(d.thisX, d.thisY + 1)?.ExecuteBuff(d,  h);
                    FindSpiriteEnemy(d.thisX + 1, d.thisY + 1)?.ExecuteBuff(d,  h);
                    FindSpiriteEnemy(d.thisX + 1, d.thisY - 1)?.ExecuteBuff(d,  h);
                    FindSpiriteEnemy(d.thisX - 1, d.thisY + 1)?.ExecuteBuff(d,  h);
                    FindSpiriteEnemy(d.thisX - 1, d.thisY - 1)?.ExecuteBuff(d,  h);
                    FindSpiriteEnemy(d.thisX, d.thisY)?.ExecuteBuff(d,  h);

                    break;
                case SkillType.eRound:
                    FindSpiriteMe(d.thisX, d.thisY - 1)?.ExecuteDebuff(d,  h);
                    FindSpiriteMe(d.thisX, d.thisY + 1)?.ExecuteDebuff(d,  h);
                    FindSpiriteMe(d.thisX + 1, d.thisY + 1)?.ExecuteDebuff(d,  h);
                    FindSpiriteMe(d.thisX + 1, d.thisY - 1)?.ExecuteDebuff(d,  h);
                    FindSpiriteMe(d.thisX - 1, d.thisY + 1)?.ExecuteDebuff(d,  h);
                    FindSpiriteMe(d.thisX - 1, d.thisY - 1)?.ExecuteDebuff(d,  h);
                    FindSpiriteMe(d.thisX, d.thisY)?.ExecuteDebuff(d,  h);
                    break;
            }
        }
    }

    /// <summary>
    /// 启用技能
    /// </summary>
    void InitSkill()
    {
        // Player heroes always get an icon for skill_1; skill_2 and skill_3 appear only when
        // unlocked and with an id.
        foreach (var item in meHerosData)
        {
            var sp = Instantiate(meSkillGo, meSkillContainer.transform);
            sp.SetActive(true);
            sp.GetComponent<SkillItem>().Init(item.data.skill_1, item.data.id);
            if (!item.data.skill_2.isLock && item.data.skill_2.id != null)
            {
                var sp1 = Instantiate(meSkillGo, meSkillContainer.transform);
                sp1.GetComponent<SkillItem>().Init(item.data.skill_2, item.data.id);
                sp1.SetActive(true);
            }

            if (!item.data.skill_3.isLock && item.data.skill_3.id != null)
            {
                var sp2 = Instantiate(meSkillGo, meSkillContainer.transform);
                sp2.GetComponent<SkillItem>().Init(item.data.skill_3, item.data.id);
                sp2.SetActive(true);
            }
        }

        // Enemy heroes need every slot, skill_1 included, to be unlocked and to have an id before
        // its icon appears.
        foreach (var item in eData.heros)
        {
            if (!item.data.skill_1.isLock && item.data.skill_1.id != null)
            {
                var sp = Instantiate(eSkillGo, eSkillContainer.transform);
                sp.GetComponent<SkillItem>().Init(item.data.skill_1, item.data.id);
                sp.SetActive(true);
            }

            if (!item.data.skill_2.isLock && item.data.skill_2.id != null)
            {
                var sp = Instantiate(eSkillGo, eSkillContainer.transform);
                sp.GetComponent<SkillItem>().Init(item.data.skill_2, item.data.id);
                sp.SetActive(true);
            }

            if (!item.data.skill_3.isLock && item.data.skill_3.id != null)
            {
                var sp = Instantiate(eSkillGo, eSkillContainer.transform);
                sp.GetComponent<SkillItem>().Init(item.data.skill_3, item.data.id);
                sp.SetActive(true);
            }
        }
    }

    /// <summary>
    /// 点燃棋子
    /// </summary>
    private void InitPosition()
    {
        // Checks every hero against every cell. A hero spawns one piece per cell with matching X
        // and Y, or none if no cell matches.
        foreach (var data in meHerosData)
        {
            foreach (var pos in dotsMe)
            {
                if (pos.GetComponent<Dot>().X == data.X && pos.GetComponent<Dot>().Y == data.Y)
                {
                    // The piece is placed at the cell's world position and is not parented to the
                    // cell.
                    var chess = Instantiate(meHeroGo, pos.transform.position, Quaternion.identity);
                    chess.GetComponent<HeroSpirite>().Init(data);
                    // meInstance keeps the order of meHerosData, which is also the order in which
                    // MeRound calls DoAttack.
                    meInstance.Add(chess.GetComponent<HeroSpirite>());
                }
            }
        }

        foreach (var data in eData.heros)
        {
            foreach (var pos in dotEnemy)
            {
                if (pos.GetComponent<Dot>().X == data.X && pos.GetComponent<Dot>().Y == data.Y)
                {
                    var chess = Instantiate(EnemyHeroGo, pos.transform.position, Quaternion.identity);
                    chess.GetComponent<HeroSpirite>().Init(data);
                    eInstance.Add(chess.GetComponent<HeroSpirite>());
                }
            }
        }
    }

    /// <summary>
    /// Victory handler. It does nothing unless every enemy piece is dead, so it can run after each
    /// player turn.
    /// </summary>
    public void GameWin()
    {
        string resStr = "";
        foreach (var item in eInstance)
        {
            if (!item.isDead)
            {
                return;
            }
        }

        isBattle = false;
        // Resets any speed-up before the ending popup and scene change.
        Time.timeScale = 1;

        // 计算经验 
        var totalExp = (eTotalHp - eCurrentHp) / 100;
        int expEach = totalExp / meHerosData.Count;

        // 将飞行兵的经验通给战棋兵里的数据
        foreach (var item in meInstance)
        {
            foreach (var data in GameManager.data.heros)
            {
                if (data.id == item.data.data.id)
                {
                    data.exp += expEach;
                    int hp = item.GetComponent<HeroHealth>().currentHp;
                    if(hp > data.maxHp *1.2){
                        hp = (int)(data.maxHp* 1.2);
                    }
                    data.hp = hp;//HeroHealth
                }                       
            }
        }

        // 将敌人对象里的数据更新

        string resData = "";
        foreach (var item in GameManager.data.enemies)
        {
            if (item.id == eData.id)
            {
                // The first win over this enemy marks it overcome and sets the relationship to
                // 100. Later wins lower it by 15 to 29, as a retreat does.
                if (!item.isOvercomed)
                {
                    item.isOvercomed = true;
                    item.relationshipValue = 100;
                    resData += "好吧，你赢了！";
                    resStr += "本次战斗征服部落" + eData.Name + "！！！！\n";
                }
                else
                {
                    int ran = UnityEngine.Random.Range(15, 30);
                    item.relationshipValue -= ran;
                    resData += "这....真是太可恶了！！";
                    resStr += "本次与" + eData.Name + "关系下降：" + ran + "\n";
                }
            }
        }

        // Here the experience line comes after the relationship line; Back and GameOver add it
        // first.
        resStr += "本次部队获得总经验值：" + totalExp + "\n";

        UIManager.ShowPop(new PopData(true, eData.Name ?? "", "啊啊啊！竟然..." + resData,
            eData.id ?? "",
            PopType.friend,
            () =>
            {
                Util.LoadGap(() =>
                {
                    SceneManager.LoadScene("main");
                    AudioManager.Instance.PlayEfm("gapover");
                });
                // Also queues a victory message under the current reporter hero's id in
                // GameManager.msgCache.
                GameManager.msgCache.Add(Util.GetMsgData("与【" + eData.Name + "】的战斗胜利",
                    GameManager.data.currentReporterHero.id));
                GameManager.BattleOverBridgeData = resStr;
            },
            "好的吧",
            "不了",
            null));
    }

    /// <summary>
    /// Defeat handler. It returns at once while any player piece is still alive.
    /// </summary>
    public void GameOver()
    {
        string resStr = "";
        foreach (var item in meInstance)
        {
            if (!item.isDead)
            {
                return;
            }
        }

        Time.timeScale = 1;
        isBattle = false;

        // 计算一下经验 和血量
        var totalExp = (eTotalHp - eCurrentHp) / 100;
        int expEach = totalExp / meHerosData.Count;
        resStr += "本次部队获得总经验值：" + totalExp + "\n";

        // 将飞行兵的经验通给战棋兵里的数据
        foreach (var item in meInstance)
        {
            foreach (var data in GameManager.data.heros)
            {
                if (data.id == item.data.data.id)
                {
                    data.exp += expEach;
                    int hp = item.GetComponent<HeroHealth>().currentHp;
                    // On defeat, hp is capped at maxHp rather than 1.2 times maxHp.
                    if(hp > data.maxHp){
                        hp = data.maxHp;
                    }
                    data.hp = hp;//HeroHealth
                }                       
            }
        }

        // 将敌人对象里的数据更新
        foreach (var item in GameManager.data.enemies)
        {
            if (item.id == eData.id)
            {
                int ran = UnityEngine.Random.Range(15, 30);
                item.relationshipValue -= ran;
                resStr += "本次与" + eData.Name + "关系下降：" + ran + "\n";
            }
        }

        UIManager.ShowPop(new PopData(true, eData.Name ?? "", "就这？？",
            eData.id ?? "",
            PopType.friend,
            () =>
            {
                GameManager.msgCache.Add(Util.GetMsgData("战斗输了，不要放弃", GameManager.data.currentReporterHero.id));
                Util.LoadGap(() =>
                {
                    SceneManager.LoadScene("main");
                    AudioManager.Instance.PlayEfm("gapover");
                });
                GameManager.BattleOverBridgeData = resStr;
            },
            "好的吧",
            "不了",
            null));
    }

    /// <summary>
    /// 检查一轮是不是结束
    /// </summary>
    public void CheckOneRoundOver(bool isMe)
    {
        // 如果是我方
        if (isMe)
        {
            // A side's turn is over when each living piece is back in enemyState.normal. Any
            // living piece still in another state returns early, so the last piece to settle
            // triggers the next step; dead pieces are ignored.
            foreach (var item in meInstance)
            {
                // 检查每个友军死了没有
                if (!item.isDead)
                {
                    // 如果没死，且不是normal状态 说明本轮还没结束
                    if (item.state != enemyState.normal)
                    {
                        return;
                    }
                }
            }

            // GameWin acts only if all enemies are dead; EnemyRound is then called to start the
            // enemy's turn.
            GameWin();
            EnemyRound();
        }
        else
        {
            foreach (var item in eInstance)
            {
                if (!item.isDead)
                {
                    if (item.state != enemyState.normal)
                    {
                        return;
                    }
                }
            }
            // The counter advances only after the enemy's turn, so one round is a player turn plus
            // an enemy turn, the unit that Back's round-10 check counts.
            currentRound++;
            roundTxt.text = $"第{currentRound}回合";
            // GameOver acts only if all player pieces are dead, before MeRound starts the next
            // player turn.
            GameOver();
            MeRound();
        }
    }

    /// <summary>
    /// 主角行为
    /// </summary>
    void MeRound()
    {
        // The turn sound plays only while isBattle is true.
        if (isBattle)
        {
            AudioManager.Instance.PlayEfm("skill");
        }

        // Writes a round banner into the battle log before the pieces act.
        GameMsgWindow.Instance.Add($"----------------------------", true, false);
        GameMsgWindow.Instance.Add($"--{currentRound}回合开始----", true, false);
        GameMsgWindow.Instance.Add($"----------------------------", true, false);
        // Each piece is told to act; the turn ends through CheckOneRoundOver(true) once they are
        // all back to normal.
        foreach (var item in meInstance)
        {
            // 进行战棋，每个战棋都必须执行动作
            item.DoAttack();
        }
    }

    /// <summary>
    /// 战棋兵敌方回合
    /// </summary>
    void EnemyRound()
    {
        if (isBattle)
        {
            AudioManager.Instance.PlayEfm("skill");
        }

        // Enemy pieces act in eInstance order; their turn ends through CheckOneRoundOver(false).
        foreach (var item in eInstance)
        {
            // 进行战棋，每个战棋都必须执行动作
            item.DoAttack();
        }
    }

    /// <summary>
    /// 变速按钮
    /// </summary>
    private int currentSpeedIndex = 0;

    void SpeedBtn()
    {
        // Without the unlock, the game pauses behind a system popup, and confirming it resumes at
        // normal speed.
        if (!GameManager.data.speedActived)
        {
            Time.timeScale = 0;
            UIManager.ShowPop(new PopData(true, "系统", "未激活", "admin", PopType.system, () => { Time.timeScale = 1; },
                "好的吧", "不了", null));
            return;
        }

        // Cycles through the multipliers. The index points at the value to apply next and wraps
        // once it passes the end, so presses give x1, x2, x4, x8, then x1 again.
        int[] speedArr = { 1, 2, 4, 8 };
        if (currentSpeedIndex >= speedArr.Length)
        {
            currentSpeedIndex = 0;
        }

        timeSpeedTxt.text = "x" + speedArr[currentSpeedIndex];
        Time.timeScale = speedArr[currentSpeedIndex];

        currentSpeedIndex++;
    }

    /// <summary>
    /// Label showing the current multiplier; only SpeedBtn writes it.
    /// </summary>
    public Text timeSpeedTxt;
}
