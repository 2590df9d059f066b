/*
 * Holds a grid cell's X and Y, which BattleManager matches against hero positions.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DG.Tweening;

public class Dot : MonoBehaviour
{
    public int X;
    public int Y;
}
