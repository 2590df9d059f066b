/*
 * Declares a MonoBehaviour component that has no fields or methods.
 */
using UnityEngine;
using UnityEngine.UI;

public class MissionWindow:MonoBehaviour
{

}
