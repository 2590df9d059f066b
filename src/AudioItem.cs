/*
 * Plays a sound effect through the shared AudioManager, using an enum value's name such as dead as
 * the clip name.
 */
using UnityEngine;

/// <summary>
/// 挂在物体上的音效，音效名即类型名
/// </summary>
public class AudioItem : MonoBehaviour
{
    public void PlayEfm(AudioItemType t)
    {
        AudioManager.Instance.PlayEfmMult(t.ToString());
    }
}
