/*
 * Fades this object's AudioSource in or out by 0.5 volume per second, about two seconds over the
 * full range, with each fade running as its own coroutine. When a fade-out reaches zero it stops
 * and removes the source, unless the object is named global, in which case it only pauses it.
 */
using UnityEngine;
using System.Collections;

public class MusicSound : MonoBehaviour {

    public void MusicVolumeUp()
    {
        StartCoroutine(DoMusicVolumeUp());
    }

    public void MusicVolumeDown()
    {
        StartCoroutine(DoMusicVolumeDown());
    }

    IEnumerator DoMusicVolumeUp()
    {
        AudioSource audio = GetComponent<AudioSource>();
        while (true)
        {
            yield return new WaitForEndOfFrame();
            if (audio.volume < 1f)
            {
                // AudioSource clamps volume to 0..1, so the loop ends on the frame after it
                // reaches 1.
                audio.volume += (Time.deltaTime * 0.5f);
            }
            else
            {
                break;
            }

        }
    }

    IEnumerator DoMusicVolumeDown()
    {
        AudioSource audio = GetComponent<AudioSource>();
        while (true)
        {
            yield return new WaitForEndOfFrame();
            if (audio.volume > 0f)
            {
                audio.volume -= (Time.deltaTime * 0.5f);
            }
            else
            {
                // The global object keeps its AudioSource, so its music can resume later.
                if(!this.name.Equals("global"))
                {
                    audio.Stop();
                    Destroy(audio);
                }
                else
                {
                    audio.Pause();
                }

                break;
            }

        }
    }

}
