/*
 * Tests of LevelAudioManager, reached through its static instance, and of particle effects in the
 * Tree scene. One-shot sounds use the sfxAudioSources pool, whose objects are on while playing and
 * off when done. Loops use loopSfxAudioSources and return a stop Action, or null when no source is
 * free. The expected values assume 0.02 s per frame, so 12 frames are 0.24 s.
 */
using System;
using UnityEngine;
using Xunit;

public class SoundAndEffectTests
{
    static LevelAudioManager Audio { get { return LevelAudioManager.levelAudioManagerClass; } }

    [Fact]
    public void Job16_AnEffectDestroysOrDeactivatesItselfOnceDead_AndAutoRotateTurnsIt()
    {
        TestScene.Load("Tree");
        // Free<Ghost> returns the first inactive ghost; two copies of its water effect differ only
        // in OnlyDeactivate.
        GameObject prefab = TestScene.Free<Ghost>().waterParticlesPrefab;
        GameObject destroyed = UnityEngine.Object.Instantiate(prefab, Vector3.zero, Quaternion.identity);
        GameObject deactivated = UnityEngine.Object.Instantiate(prefab, Vector3.zero, Quaternion.identity);
        deactivated.GetComponent<CFX_AutoDestructShuriken>().OnlyDeactivate = true;
        GameObject rotating = UnityEngine.Object.Instantiate(TestScene.Free<Wich>().deathParticles, Vector3.zero, Quaternion.identity);
        TestScene.Frames(24);
        Assert.True(destroyed.activeInHierarchy);
        // The Wich death effect turns 90 degrees a second, so 24 frames of 0.02 s give 43.2
        // degrees about z.
        Assert.Equal(Quaternion.Euler(0, 0, 24 * 0.02f * 90).z, rotating.transform.rotation.z, 3);
        TestScene.Frames(2);
        // After 26 frames both copies have ended. Only the deactivating copy can be switched back
        // on, because the other one was destroyed.
        Assert.False(deactivated.activeSelf);
        deactivated.SetActive(true);
        destroyed.SetActive(true);
        Assert.True(deactivated.activeInHierarchy);
        Assert.False(destroyed.activeInHierarchy);
    }

    [Fact]
    public void Job17_ReproduceSfxPlaysAtConstantOrCurveVolumeFadingWithDistance_AndLoopsStopByTheirAction()
    {
        TestScene.Load("Tree");
        AudioSource source = Audio.sfxAudioSources[0];
        // With no emitter the sound plays at volumeConstant on the first source, and its object is
        // off again within 16 frames.
        Audio.ReproduceSfx(Audio.wilfridoShoot);
        Assert.True(source.gameObject.activeSelf);
        Assert.True(source.isPlaying);
        Assert.Equal(Audio.wilfridoShoot.volumeConstant, source.volume);
        TestScene.Frames(16);
        Assert.False(source.gameObject.activeSelf);

        GameObject emitter = new GameObject("Emitter");
        // The expected fade uses only the 6-unit x offset, so the 10-unit z offset does not count
        // toward distance. After 12 frames the volume is the curve at 0.48 times (1 - 6 /
        // controlDistance).
        emitter.transform.position = Camera.main.transform.position + new Vector3(6, 0, 10);
        Audio.ReproduceSfx(Audio.sizzle, emitter);
        TestScene.Frames(12);
        Assert.Equal(Audio.sizzle.volumeCurve.Evaluate(0.24f / 0.5f) * (1 - 6 / Audio.controlDistance), source.volume, 3);

        // The loop takes the first loop source. Its volume follows the curve with no distance
        // factor, and stop() turns the object off, stops playback and clears the clip.
        Action stop = Audio.ReproduceLoopSfx(Audio.sizzle);
        AudioSource loop = Audio.loopSfxAudioSources[0];
        Assert.Same(Audio.sizzle.audioClip, loop.clip);
        Assert.True(loop.isPlaying);
        TestScene.Frames(5);
        Assert.Equal(Audio.sizzle.volumeCurve.Evaluate(0.1f / 0.5f), loop.volume, 3);
        stop();
        Assert.False(loop.gameObject.activeSelf);
        Assert.False(loop.isPlaying);
        Assert.Null(loop.clip);
    }

    [Fact]
    public void Job17_NothingPlaysOutOfRangeOrWithEverySourceBusy()
    {
        TestScene.Load("Tree");
        GameObject emitter = new GameObject("Emitter");
        // An emitter one unit past controlDistance plays on no source.
        emitter.transform.position = Camera.main.transform.position + new Vector3(Audio.controlDistance + 1, 0, 0);
        Audio.ReproduceSfx(Audio.wilfridoShoot, emitter);
        Assert.DoesNotContain(Audio.sfxAudioSources, source => source.gameObject.activeSelf);

        // With every source busy the sizzle finds no free source. After 17 frames all sources are
        // off with zero volume.
        for (int i = 0; i < Audio.sfxAudioSources.Length; i++)
        {
            Audio.ReproduceSfx(Audio.wilfridoShoot);
        }
        Audio.ReproduceSfx(Audio.sizzle);
        TestScene.Frames(17);
        Assert.DoesNotContain(Audio.sfxAudioSources, source => source.gameObject.activeSelf || source.volume != 0);

        // Two loop requests succeed and the third gets null.
        Assert.NotNull(Audio.ReproduceLoopSfx(Audio.sizzle));
        Assert.NotNull(Audio.ReproduceLoopSfx(Audio.sizzle));
        Assert.Null(Audio.ReproduceLoopSfx(Audio.sizzle));
    }

    [Fact]
    public void Job18_SceneMusicPlaysItsClipAndFadesOutEvenlyThenStops()
    {
        TestScene.Load("Tree");
        AudioSource music = Audio.sceneMusicAudioSource;
        music.volume = 0.8f;
        Audio.ReproduceSceneMusic();
        Assert.Same(Audio.SceneMusic, music.clip);
        Assert.True(music.isPlaying);
        // Starting from 0.8, a fade of 1 halves the volume in 25 frames (0.5 s), and by 55 frames
        // the music is silent, stopped and has no clip.
        Audio.StopSceneMusic(1);
        TestScene.Frames(25);
        Assert.Equal(0.4f, music.volume, 2);
        TestScene.Frames(30);
        Assert.Equal(0, music.volume);
        Assert.False(music.isPlaying);
        Assert.Null(music.clip);
    }
}
