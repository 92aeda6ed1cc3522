/*
 * Plays one assigned clip on an AudioSource. It can also fade the clip out linearly over a given
 * time, then stop it and clear it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SceneMusicManager : MonoBehaviour
{
    [Header("Information", order = 0)]

    [Header("Scenel music audio ▼", order = 1)]
    public AudioSource sceneMusicAudioSource;

    [Header("Scene music audio ▼", order = 1)]
    public AudioClip SceneMusic;

    public void ReproduceSceneMusic()
    {
        sceneMusicAudioSource.clip = SceneMusic;
        sceneMusicAudioSource.Play();
    }

    public void StopSceneMusic(float timetoFade)
    {
        StartCoroutine(StopSceneMusicCoroutine(timetoFade));
    }

    IEnumerator StopSceneMusicCoroutine(float timetoFade)
    {
        // Volume drops in proportion to elapsed time. For example, with a starting volume of 0.8
        // and a 2 s fade, the volume is 0.4 after 1 s.
        float initialLevelMusicAudioSourceVolume = sceneMusicAudioSource.volume;
        float t = Time.time;
        while(Time.time <= t + timetoFade)
        {
            sceneMusicAudioSource.volume = initialLevelMusicAudioSourceVolume - initialLevelMusicAudioSourceVolume * ((Time.time - t) / timetoFade);
            // Waits roughly one frame between volume steps.
            yield return new WaitForSeconds(Time.deltaTime);
        }
        // Forced to 0 because the last loop step usually leaves the volume slightly above zero.
        sceneMusicAudioSource.volume = 0f;
        sceneMusicAudioSource.Stop();
        sceneMusicAudioSource.clip = null;
    }
}
