/*
 * Plays game audio from one object that survives scene loads. Awake keeps the first copy as the
 * static Instance and destroys any later copy. Sound effects either cut each other off on the
 * single efm source or overlap through a pool of extra sources. Music cycles through bgms in a
 * coroutine that restarts itself. Each play call first checks its on/off flag in GameManager.data.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AudioManager : MonoBehaviour
{
    public static AudioManager Instance;
    public AudioClip[] bgms;
    public AudioSource bgm, efm;
    List<AudioSource> multefm = new List<AudioSource>();
    int bgmIndex;//index

    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }
    }

    //使用多个audio source同时播放音效，空闲的复用
    public void PlayEfmMult(string name)
    {
        if (!GameManager.data.efm)
        {
            return;
        }
        foreach (var player in multefm)
        {
            if (!player.isPlaying)
            {
                player.clip = Resources.Load<AudioClip>(Const.clipFloder + name);
                player.Play();
                return;
            }
        }
        // Every pooled source is busy, so a new one is added to this object and kept, which means
        // the pool grows to the largest number of effects ever played at once.
        var aud = gameObject.AddComponent<AudioSource>();
        aud.loop = false;
        aud.playOnAwake = false;
        aud.clip = Resources.Load<AudioClip>(Const.clipFloder + name);
        aud.Play();
        multefm.Add(aud);

    }
    public void PlayEfm(string name)
    {
        if (!GameManager.data.efm)
        {
            return;
        }
        efm.Stop();
        efm.clip = Resources.Load<AudioClip>(Const.clipFloder + name);
        efm.Play();
    }

    public void PlayBgm()
    {
        if (!GameManager.data.bgm)
        {
            return;
        }
        // The coroutine is started by its name, so this string must match PlayNext.
        StartCoroutine("PlayNext");
    }

    IEnumerator PlayNext()
    {
        // Wraps after the last clip. With three clips, index 3 goes back to 0, so the music loops
        // in array order.
        if (bgmIndex >= bgms.Length)
        {
            bgmIndex = 0;
        }
        bgm.clip = bgms[bgmIndex];
        bgm.Play();
        float length = bgms[bgmIndex].length;
        bgmIndex++;
        yield return new WaitForSeconds(length);
        // The next clip starts only if music is still switched on. Turning music off ends the
        // chain after the current clip.
        if (GameManager.data.bgm)
            StartCoroutine("PlayNext");
    }

}
