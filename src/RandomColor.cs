/*
 * Tints the attached Image once at start: transparent when colour mode is off, otherwise a random
 * entry of colors, which then must not be empty.
 */
using UnityEngine;
using UnityEngine.UI;

public class RandomColor : MonoBehaviour
{
    public Color[] colors;

    private void Start()
    {
        if (!GameManager.data.isColor)
        {
            GetComponent<Image>().color = new Color(0f, 0f, 0f, 0f);
            return;
        }
        
        GetComponent<Image>().color = colors[UnityEngine.Random.Range(0, colors.Length)];
    }
}
