/*
 * Plays looping music clips loaded from Resources by name. It can stop them at once, fade them out
 * over fadeOutTime in 100 steps, or lower the volume by SoftenFactor. The fading flag links
 * PlayMusic to a running fade: starting a new clip clears the flag, so the fade coroutine stops
 * changing the volume and leaves the new clip playing.
 */
using UnityEngine;
using System.Collections;

public class MusicManager : MonoBehaviour
{
    public float SoftenFactor = 0.3f;
    public float fadeOutTime;
    public float volume;

    private bool fading = false;
    private string musicPlayed;

    public void PlayMusic( string clipName )
    {
        // A null name, or the name already playing, is ignored, so asking again for the current
        // track does not restart it.
        if ((clipName != null) && (clipName != musicPlayed))
        {
            fading = false;
            audio.volume = volume;
            audio.loop = true;
            audio.Stop();
            audio.clip = Resources.Load(clipName) as AudioClip;
            musicPlayed = clipName;
            // If the resource is missing the clip is null and nothing plays, but the name is still
            // recorded.
            if (audio.clip)
            {
                audio.Play();
            }
        }
    }

    public void StopMusic( bool fadeOut )
    {
        if (fadeOut)
        {
            fading = true;
            StartCoroutine( FadeOutMusic() );
        }
        else
        {
            audio.Stop();
            audio.clip = null;
            musicPlayed = null;
        }
    }

    IEnumerator FadeOutMusic()
    {
        float sourceVolume = audio.volume;

        // With fadeOutTime 2 and a start volume of 1, each of the 100 waits lasts 0.02 seconds and
        // step i sets the volume to 1 - i*0.01, reaching 0.01 before the final step sets it to 0.
        for (int i = 0; i < 100; i++)
        {
            yield return new WaitForSeconds(fadeOutTime / 100);
            if (fading)
            {
                audio.volume = sourceVolume - i * (sourceVolume / 100);
            }
        }

        if (fading)
        {
            audio.volume = 0;
            audio.clip = null;
            // Clearing the name lets a later PlayMusic with the same track start it again.
            musicPlayed = null;
        }

        fading = false;
    }

    public void SoftenMusic(bool soften)
    {
        if (soften)
        {
            // Scales the configured volume, not the current one: a volume of 0.8 with factor 0.3
            // gives 0.24.
            audio.volume = volume  * SoftenFactor;
        } 
        else
        {
            audio.volume = volume;
        }
    }
}
