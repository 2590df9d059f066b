/*
 * Holds an icon, a count text and a string for a hero display.
 */
using UnityEngine;
using UnityEngine.UI;

public class HeroUI : MonoBehaviour
{
    public RawImage icon;
    public Text numTxt;
    public string d;
    public void Refresh()
    {

    }
}
