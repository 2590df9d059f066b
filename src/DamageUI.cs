/*
 * Floating number. Init shows values of zero or more as "-n" and negative ones in green as "+n".
 * The object rises 0.3 units a second and is destroyed after 1.5 seconds.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class DamageUI : MonoBehaviour
{
    public Text txt;

    public void Init(int num)
    {
        if (num >= 0)
        {
            txt.text = "-" + num;
        }
        else
        {
            txt.color = Color.green;
            txt.text = "+" + Mathf.Abs(num);
        }

        Destroy(gameObject, 1.5f);
    }

    private void Update()
    {
        transform.Translate(Vector3.up * Time.deltaTime * 0.3f);
    }
}
