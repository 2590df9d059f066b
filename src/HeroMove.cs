/*
 * Walks a battle hero each frame while its HeroSpirite state is walkTo or walkBack. On the way
 * out, it moves toward the target and switches to attack once it is closer than distance. On the
 * way home, it moves to originPos, which HeroSpirite.Init records. Within 0.05 units of home it
 * goes idle and asks BattleManager to check whether the round is over.
 */
using UnityEngine;

public class HeroMove : MonoBehaviour
{
    public Vector3 originPos;//出生位置
    public float speed = 0.05f;
    public float distance = 0.1f;
    public void _Move()
    {
        if (GetComponent<HeroSpirite>().state == enemyState.walkTo)
        {
            // Multiplying by Time.deltaTime makes speed a rate in units per second, independent of
            // frame rate. At the default 0.05, closing 1 unit takes 20 seconds.
            gameObject.transform.position = Vector3.MoveTowards(
                transform.position,
                GetComponent<HeroSpirite>().target.gameObject.transform.position,
                speed * Time.deltaTime);

            //距离目标然后攻击
            if (Vector3.Distance(
                gameObject.transform.position,
                GetComponent<HeroSpirite>().target.gameObject.transform.position)
                <
                distance)
            {
                // Entering attack makes HeroSpirite call HeroAttack.DoAttack at once. The state
                // change also stops the walkTo movement on later frames.
                GetComponent<HeroSpirite>().StateMachine(enemyState.attack);
            }

        }
        //回家
        if (GetComponent<HeroSpirite>().state == enemyState.walkBack)
        {
            gameObject.transform.position = Vector3.MoveTowards(
                transform.position,
                originPos,
                speed * Time.deltaTime);
            if (Vector3.Distance(
                gameObject.transform.position,
                originPos)
                <
                0.05f)
            {
                // Switching to idle first makes Update skip _Move on later frames, so the round
                // check runs once per return home.
                GetComponent<HeroSpirite>().StateMachine(enemyState.idle);
                //检查是否所有角色行动完毕
                BattleManager.Instance.CheckOneRoundOver(GetComponent<HeroSpirite>().isMe);
            }
        }
    }
    private void Update()
    {
        if (GetComponent<HeroSpirite>().state != enemyState.walkTo && GetComponent<HeroSpirite>().state != enemyState.walkBack)
        {
            return;
        }
        // A hero walking to a target that is gone stops idle instead of moving toward a null target;
        // walking home needs no target.
        if (GetComponent<HeroSpirite>().state == enemyState.walkTo && GetComponent<HeroSpirite>().target == null)
        {
            print(GetComponent<HeroSpirite>().data.X + "::" + GetComponent<HeroSpirite>().data.Y + "not found");
            GetComponent<HeroSpirite>().StateMachine(enemyState.idle);
            return;
        }
        _Move();
    }
}
