/*
 * Opens the pre-battle panel with no data as soon as this object wakes.
 */
using UnityEngine;
using UnityEngine.UI;

public class PreGame:MonoBehaviour
{
    private void Awake() {
        
        UIManager.ShowPanel(PanelType.preBattlePanel, null);


        
    }
}
