/*
 * Plays menu or game music, either cross-faded or switched at once, and restarts the coin and pop
 * sounds. A cross-fade starts the incoming track at the outgoing track's sample position and ramps
 * both volumes over time, then stops the old track. Starting a new fade cancels one already
 * running.
 */
using System.Collections;
using UnityEngine;

public class SoundManager : Service<SoundManager> 
{
    [SerializeField]
    protected AudioSource menuMusicSource;
    [SerializeField]
    protected float targetMenuVolume;

    [SerializeField]
    protected AudioSource gameMusicSource;
    [SerializeField]
    protected float targetGameVolume;
    
    [SerializeField]
    protected float crossFadeSpeed;

    [SerializeField]
    protected AudioSource coinSource;
    [SerializeField]
    protected AudioSource popSource;
    
    public void PlayMenuMusic(bool crossFade = true)
    {
        // Returns early if the music already plays alone, so its fade is not restarted. While a
        // cross-fade runs both tracks play, so a call then fades to this track again.
        if(menuMusicSource.isPlaying && !gameMusicSource.isPlaying)
            return;

        if (crossFade)
        {
            // Stops any fade in progress so that two coroutines never drive the same volumes.
            StopAllCoroutines();
            StartCoroutine(CrossFade(gameMusicSource, menuMusicSource, targetGameVolume, targetMenuVolume));
        }
        else
        {
            gameMusicSource.Stop();
            menuMusicSource.Play();
        }
    }

    public void PlayGameMusic(bool crossFade = true)
    {
        if (gameMusicSource.isPlaying && !menuMusicSource.isPlaying)
            return;

        if (crossFade)
        {
            StopAllCoroutines();
            StartCoroutine(CrossFade(menuMusicSource, gameMusicSource, targetMenuVolume, targetGameVolume));
        }
        else
        {
            menuMusicSource.Stop();
            gameMusicSource.Play();
        }
    }

    public void PlayCoinSound()
    {
        // Stop followed by Play restarts the clip from the beginning even if it is still playing.
        coinSource.Stop();
        coinSource.Play();
    }

    public void PlayPopSound()
    {
        popSource.Stop();
        popSource.Play();
    }

    IEnumerator CrossFade(AudioSource from, AudioSource to, float fromVolume, float toVolume)
    {
        from.volume = fromVolume;
        to.volume = 0;

        // Copies the outgoing track's sample position, so the incoming track starts from the same
        // point instead of from the beginning.
        int time = from.timeSamples;

        to.Stop();
        to.timeSamples = time;
        to.Play();
        
        float step = 0.0f;

        while (step < 1.0f)
        {
            yield return new WaitForEndOfFrame();

            // With crossFadeSpeed 2 the fade takes about half a second; with a speed of 0 the step
            // never grows and the fade never ends.
            step += Time.deltaTime * crossFadeSpeed;

            from.volume = Mathf.Lerp(fromVolume, 0, step);
            to.volume = Mathf.Lerp(0, toVolume, step);
        }
        // Sets the exact end volumes and stops the now silent outgoing track.
        from.volume = 0;
        to.volume = toVolume;
        from.Stop();
    }
}
