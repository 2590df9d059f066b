/*
 * A grid slot that passes a dropped hero to PreBattlePane along with its own x and y.
 */
using UnityEngine;
using UnityEngine.UI;

public class PreBattle_dot : MonoBehaviour
{
    public int x, y;
    public Text txt;
    public void SetIn(HeroData d)
    {
        PreBattlePane.Instance.SetIn(x, y, d);
    }
}
