/*
 * Runs one sound spawned by SoundPlay.Play and owns the lifetime of its GameObject. Play starts
 * the AudioSource and FadeIn, which waits until the clip ends plus one frame and then calls Play
 * again, giving looping. For one-shots, WaitEnd destroys the object as soon as playback stops,
 * ahead of that restart. Stop destroys it at once or after a fade.
 */
using UnityEngine;
using System.Collections;

public class SoundPlayCtr : MonoBehaviour
{
    private const float SOUND_MAX = 0.7f;
    public void Play(bool bLoop, bool bFade)
    {
        AudioSource source = GetComponent<AudioSource>();
        source.Play();
        StartCoroutine(FadeIn(source, bLoop));
        if (!bLoop)
        {
            StartCoroutine(WaitEnd(source, bLoop));
        }
    }

    public void Stop(bool bFade)
    {
        AudioSource source = GetComponent<AudioSource>();
        if (!bFade)
        {
            Destroy(source.gameObject);
        }
        else
        {
            StartCoroutine(FadeOut());
        }
    }

    private System.Collections.IEnumerator FadeIn(AudioSource source, bool bLoop)
    {
        while (source.isPlaying)
        {
            yield return null;
        }

        yield return null;
        Play(bLoop, true);
    }

    private System.Collections.IEnumerator FadeOut()
    {
        AudioSource source = GetComponent<AudioSource>();
        // Fades from SOUND_MAX regardless of current volume, at 0.7/30 per second, so the fade
        // always takes 30 seconds.
        float speed = SOUND_MAX / 30;
        float vol = SOUND_MAX;
        while (vol > 0)
        {
            vol = vol - Time.deltaTime * speed;
            if (vol < 0)
            {
                vol = 0;
            }
            // The object may be destroyed by another call mid-fade; the fade then ends quietly.
            if (source == null)
            {
                yield break;
            }
            source.volume = vol;
            yield return null;
        }
        if (source != null)
        {
            Destroy(source.gameObject);
        }
    }

    public void turndown()
    {
        SoundPlay.turndown = true;
        StartCoroutine("TurnDownVol");
    }
    
    private System.Collections.IEnumerator TurnDownVol()
    {
        AudioSource source = GetComponent<AudioSource>();
        // Ramps from SOUND_MAX to the 0.1 floor at 0.7/60 per second, about 51 seconds for the 0.6
        // drop.
        float speed = SOUND_MAX / 60;
        float vol = SOUND_MAX;
        while (vol > .1f)
        {
            vol = vol - Time.deltaTime * speed;
            if (vol < .1f)
            {
                vol = .1f;
            }
            source.volume = vol;
            yield return null;
        }
        StopCoroutine("TurnDownVol");
    }

    private System.Collections.IEnumerator WaitEnd(AudioSource source, bool bLoop)
    {
        while (source != null && source.isPlaying)
        {
            yield return null;
        }
        if (source != null)
        {
            Destroy(source.gameObject);
        }
    }
}
