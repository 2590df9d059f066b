/*
 * Maps AnimState values to Animator triggers on the same object: moveTo fires "walk", moveBack
 * "back" and dead "dead". Each call looks up the Animator again, so the object must carry one.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class HeroAnim : MonoBehaviour
{
    public void ChangeState(AnimState tp)
    {
        switch (tp)
        {
            case AnimState.idle:
                GetComponent<Animator>().SetTrigger("idle");
                break;
            case AnimState.attack:
                GetComponent<Animator>().SetTrigger("idle");
                break;
            case AnimState.moveTo:
                GetComponent<Animator>().SetTrigger("walk");
                break;
            case AnimState.moveBack:
                GetComponent<Animator>().SetTrigger("back");
                break;
            case AnimState.dead:
                GetComponent<Animator>().SetTrigger("dead");
                break;
        }
    }
}
