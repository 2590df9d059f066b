// Stand-in for DOTween's animation component (DG.Tweening.DOTweenAnimation): nothing moves; a
// played tween only lasts `duration` seconds of scaled time and then fires onComplete. The real
// plug-in can't run here.
using UnityEngine;
using UnityEngine.Events;

namespace DG.Tweening
{
    public class DOTweenAnimation : MonoBehaviour
    {
        public float duration = 1;
        public UnityEvent onComplete;
        bool playing;
        double endTime;

        public void DOPlay()
        {
            if (!playing)
            {
                DORestart();
            }
        }

        public void DORestart(bool fromHere = false)
        {
            playing = true;
            endTime = Time.clock + duration;
        }

        public void DORewind()
        {
            playing = false;
        }

        void Update()
        {
            if (playing && Time.clock >= endTime - 1e-6)
            {
                playing = false;
                onComplete?.Invoke();
            }
        }
    }
}
