/*
 * Keeps one globally reachable music player on this object's AudioSource. ChangeAndPlaySound swaps
 * the clip and starts it silent, and the FadeSound coroutine then ramps the volume up or down over
 * a given time.
 */
using System.Collections;
using UnityEngine;

namespace CyveRo
{
    [RequireComponent(typeof(AudioSource))]
    public class AmbientMusicManager : MonoBehaviour
    {
        /// <summary>
        /// Whichever instance ran Awake last is the one stored here.
        /// </summary>
        public static AmbientMusicManager Instance = null;
        AudioSource myAudio;
        void Awake()
        {
            Instance = this;
            myAudio = GetComponent<AudioSource>();
        }

        public IEnumerator FadeSound(float timer, FadeType fadetype, float maxVolume)
        {
            float start = fadetype == FadeType.FadeIn ? 0.0f : maxVolume;
            float end = fadetype == FadeType.FadeIn ? maxVolume : 0.0f;
            float i = 0.0f;
            // The progress fraction i grows by step each second. For example, timer 2 gives step
            // 0.5, so the fade takes about 2 seconds whatever the frame rate.
            float step = 1.0f / timer;
            while (i <= 1.0f)
            {
                i += step * Time.deltaTime;
                // On the last pass i can pass 1, but Lerp clamps it, so the volume ends exactly on
                // end.
                myAudio.volume = Mathf.Lerp(start, end, i);
                yield return null;
            }
        }

        public void ChangeAndPlaySound(AudioClip mySound)
        {
            myAudio.clip = mySound;
            myAudio.enabled = true;
            myAudio.Play();
            // The clip starts playing at volume 0, so it stays silent until a FadeIn raises it.
            myAudio.volume = 0f;
        }
    }
}
