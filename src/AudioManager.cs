/*
 * Plays one-shot and looping sound effects by borrowing free AudioSources from two pools, where an
 * inactive GameObject marks a source as free and activating it claims it. One-shot requests start
 * a coroutine that sets the volume, plays the clip and releases the source after the clip's
 * length. Looping requests return an Action that stops and releases the source, and their
 * coroutines keep running until that release deactivates it. Volume is either a constant or an
 * AnimationCurve sampled over the clip's normalized playback time. When a control object is given,
 * the volume is scaled down linearly by that object's 2D distance from the main camera, reaching
 * zero at controlDistance.
 */
using System;
using System.Collections;
using UnityEngine;

public class AudioManager : SceneMusicManager {
    [Header("Audio sources ▼", order = 1)]
    [Header("Sfx audio sources ▼", order = 1)]
    public AudioSource[] sfxAudioSources;
    /// <summary>
    /// Pool for looping sounds; each entry stays claimed until the Action returned by
    /// ReproduceLoopSfx is invoked.
    /// </summary>
    public AudioSource[] loopSfxAudioSources;

    /// <summary>
    /// Radius around the main camera, in world units, within which a controlled sound is heard;
    /// volume falls linearly to zero at this distance.
    /// </summary>
    [Header("Control ▼", order = 1)]
    public float controlDistance;

    /// <summary>
    /// Takes the first non-null source whose GameObject is inactive and stops there, so at most one
    /// sound starts per call; if every source is busy the request is dropped.
    /// </summary>
    public void ReproduceSfx(Sfx sfx, GameObject control = null){
        for(int i = 0; i < sfxAudioSources.Length ; i++){
            if(sfxAudioSources[i] != null){
                if(!sfxAudioSources[i].gameObject.activeSelf){
                    if(control != null){
                        if (sfx.volumeType == VolumeType.Constant){
                            // A constant-volume controlled sound is checked only once: if it is
                            // beyond controlDistance at the start it is not played, and the loop
                            // still breaks, so no other source is tried.
                            if(Vector2.Distance(control.transform.position, Camera.main.gameObject.transform.position) <= controlDistance){
                                StartCoroutine(ReproduceSfxCoroutine(i, sfx.audioClip, sfx.volumeConstant));
                            }
                        } else {
                            StartCoroutine(ReproduceSfxCoroutine(i, sfx.audioClip, sfx.volumeCurve, control.transform));
                        }
                    } else {
                        if (sfx.volumeType == VolumeType.Constant){
                            StartCoroutine(ReproduceSfxCoroutine(i, sfx.audioClip, sfx.volumeConstant));
                        } else {
                            StartCoroutine(ReproduceSfxCoroutine(i, sfx.audioClip, sfx.volumeCurve));
                        }
                    }
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Volume stays fixed for the whole clip; resetting it to zero afterwards leaves the freed
    /// source silent until its next use.
    /// </summary>
    private IEnumerator ReproduceSfxCoroutine(int audioSourceIndex, AudioClip audioClip, float volume){
        sfxAudioSources[audioSourceIndex].volume = volume;
        sfxAudioSources[audioSourceIndex].gameObject.SetActive(true);
        sfxAudioSources[audioSourceIndex].PlayOneShot(audioClip);
        // Waiting the full clip length before deactivating keeps the source claimed, so no other
        // call reuses it mid-clip.
        yield return new WaitForSeconds(audioClip.length);
        sfxAudioSources[audioSourceIndex].gameObject.SetActive(false);
        sfxAudioSources[audioSourceIndex].volume = 0;
    }

    private IEnumerator ReproduceSfxCoroutine(int audioSourceIndex, AudioClip audioClip, AnimationCurve volume, Transform control = null){
        sfxAudioSources[audioSourceIndex].gameObject.SetActive(true);
        sfxAudioSources[audioSourceIndex].PlayOneShot(audioClip);
        float loopBeginningTime = Time.time;
        // The curve is sampled at elapsed time divided by clip length, running from 0 to about 1
        // over one playback.
        while (Time.time <= loopBeginningTime + audioClip.length){

            if(control != null){
                float distance = Vector2.Distance(control.position, Camera.main.gameObject.transform.position);
                if(distance <= controlDistance){
                    // Example: with controlDistance 10, distance 4 and curve value 0.5, volume is
                    // 0.5 * (1 - 0.4) = 0.3.
                    sfxAudioSources[audioSourceIndex].volume = volume.Evaluate((Time.time - loopBeginningTime) / audioClip.length) * (1 - (distance / controlDistance));
                } else {
                    sfxAudioSources[audioSourceIndex].volume = 0;
                }
            }
            else
                sfxAudioSources[audioSourceIndex].volume = volume.Evaluate((Time.time - loopBeginningTime) / audioClip.length);
            yield return null;
        }
        sfxAudioSources[audioSourceIndex].gameObject.SetActive(false);
        sfxAudioSources[audioSourceIndex].volume = 0;
    }

    /// <summary>
    /// Returns an Action that stops the sound, or null when no free source is found; reaching a
    /// null entry ends the search and returns null.
    /// </summary>
    public Action ReproduceLoopSfx(Sfx sfx, GameObject control = null){
        for(int i = 0; i < loopSfxAudioSources.Length ; i++){
            if(loopSfxAudioSources[i] != null){
                if(!loopSfxAudioSources[i].gameObject.activeSelf){
                    // The clip is assigned and the object activated before any coroutine starts,
                    // because those coroutines run only while the object is active.
                    loopSfxAudioSources[i].clip = sfx.audioClip;
                    loopSfxAudioSources[i].gameObject.SetActive(true);
                    if(control != null){
                        if (sfx.volumeType == VolumeType.Constant){
                            StartCoroutine(ReproduceLoopSfxCoroutine(i, sfx.volumeConstant, control.transform));
                        }
                        else{
                            StartCoroutine(ReproduceLoopSfxCoroutine(i, sfx.audioClip, sfx.volumeCurve, control.transform));
                        }
                    } else {
                        if (sfx.volumeType == VolumeType.Constant){
                            // Constant volume without a control needs no per-frame update, so it
                            // is set once and no coroutine is started.
                            if(loopSfxAudioSources[i].volume != sfx.volumeConstant) {
                                loopSfxAudioSources[i].volume = sfx.volumeConstant;
                            }
                        }
                        else{
                            StartCoroutine(ReproduceLoopSfxCoroutine(i, sfx.audioClip, sfx.volumeCurve));
                        }
                    }
                    loopSfxAudioSources[i].Play();
                    // The lambda captures i, but the method returns at once so the loop never
                    // advances and it refers to this source; deactivating the object also ends any
                    // coroutine watching it.
                    return () => {
                        loopSfxAudioSources[i].Stop();
                        loopSfxAudioSources[i].gameObject.SetActive(false);
                        loopSfxAudioSources[i].clip= null;
                        loopSfxAudioSources[i].volume = 0;
                    };
                }
            } else
                return null;
        }
        return null;
    }

    /// <summary>
    /// Rescales the constant volume by distance every frame until the stop Action deactivates the
    /// source.
    /// </summary>
    private IEnumerator ReproduceLoopSfxCoroutine(int audioSourceIndex, float volume, Transform control){
        while(loopSfxAudioSources[audioSourceIndex].gameObject.activeSelf){
                float distance = Vector2.Distance(control.position, Camera.main.gameObject.transform.position);
                if(distance <= controlDistance){
                    loopSfxAudioSources[audioSourceIndex].volume = volume * (1 - (distance / controlDistance));
                } else {
                    loopSfxAudioSources[audioSourceIndex].volume = 0;
                }
            yield return null;
        }
    }

    private IEnumerator ReproduceLoopSfxCoroutine(int audioSourceIndex, AudioClip audioClip, AnimationCurve volume, Transform control = null){
        float loopBeginningTime = Time.time;
        while(loopSfxAudioSources[audioSourceIndex].gameObject.activeSelf){
            // Once a full clip length has elapsed, the start time resets so the curve replays each
            // loop; with a 2 s clip the curve is read at 0.5 after 1 s and back near 0 at 2 s.
            if((Time.time - loopBeginningTime) / audioClip.length >= 1){
                loopBeginningTime = Time.time;
            }

            if(control != null){
                float distance = Vector2.Distance(control.position, Camera.main.gameObject.transform.position);
                if(distance <= controlDistance){
                    loopSfxAudioSources[audioSourceIndex].volume = volume.Evaluate((Time.time - loopBeginningTime) / audioClip.length) * (1 - (distance / controlDistance));
                } else {
                    loopSfxAudioSources[audioSourceIndex].volume = 0;
                }
            }
            else
                loopSfxAudioSources[audioSourceIndex].volume = volume.Evaluate((Time.time - loopBeginningTime) / audioClip.length);
            
            yield return null;
        }
    }

}
