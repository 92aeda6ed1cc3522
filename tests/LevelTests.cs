/*
 * Tests of the Tree level. Each test loads the level through TestScene, advances it with
 * Engine.RunFrame, Program.Run, TestScene.Frames or TestScene.Until, then checks growth, enemy
 * spawning, the win and lose paths and the camera. Growth is read as TestScene.Range, the tree
 * material's "_Range" float. Enemy activity is read from the activeSelf flags of the level's
 * pooled enemy children, so two snapshots taken one frame apart show which enemies were spawned in
 * between. The tests share one live scene, so the assembly turns off parallel test runs.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;

public class LevelTests
{
    /// <summary>
    /// Snapshot of activeSelf for every pooled enemy, indexed like the enemies children. An index
    /// that is false in one snapshot and true in the next is an enemy that was activated during
    /// that frame.
    /// </summary>
    static bool[] Active()
    {
        bool[] active = new bool[TestScene.Level.enemies.childCount];
        for (int i = 0; i < active.Length; i++)
        {
            active[i] = TestScene.Enemy(i).activeSelf;
        }
        return active;
    }

    [Fact]
    public void Job2_TheFirstFrameStartsGrowthAndBackgroundSpawning()
    {
        TestScene.Load("Tree");
        Program.Run("wait 1");
        // One waited second is enough for Range to rise above zero and for at least one enemy to
        // be active.
        Assert.True(TestScene.Range > 0);
        Assert.Contains(true, Active());
    }

    [Fact]
    public void Job3_GrowthPausesAtAFifthForAWaveAndGoesOnOnlyOnceEveryWaveEnemyDied()
    {
        TestScene.Load("Tree");
        // A large treeLife keeps enemies from ending the game during the long loop, and
        // RemoveWiches destroys every Wich so only ghosts remain in the pool.
        TestScene.Level.treeLife = 1000;
        TestScene.RemoveWiches();
        bool[] was = Active();
        float last = TestScene.Range;
        bool paused = false;
        int spawned = 0;
        // The loop has no bound of its own; the assertion below fails it after 5000 frames. paused
        // turns true on the first frame Range passes 0.2, and the loop breaks on the first later
        // frame where Range rises above the previous frame's value.
        for (int frame = 0; ; frame++)
        {
            Assert.True(frame < 5000, "growth did not go on after the wave");
            Engine.RunFrame();
            float range = TestScene.Range;
            bool[] now = Active();
            if (paused && range > last)
            {
                break;
            }
            if (!paused && range > 0.2f)
            {
                paused = true;
                // The world rises 10 units per unit of Range, so a Range of 0.2001 expects a y of
                // about 2.001 to three decimals.
                Assert.Equal(10 * range, TestScene.Level.world.position.y, 3);
            }
            // Only enemies that go from inactive to active while growth is held count as wave
            // spawns.
            for (int i = 0; paused && i < now.Length; i++)
            {
                spawned += now[i] && !was[i] ? 1 : 0;
            }
            was = now;
            last = range;
        }
        // Growth stopped just past a fifth, and the wave brought 3 to 6 enemies into play before
        // it went on.
        Assert.InRange(last, 0.2f, 0.2002f);
        Assert.InRange(spawned, 3, 6);
        for (int i = 0; i < was.Length; i++)
        {
            // A wave enemy's death callback is cleared when it dies.
            Assert.Null(TestScene.Enemy(i).GetComponent<Enemy>().death);
        }
    }

    [Fact]
    public void Job3_AWaveWaitsForAFreeEnemyWhileThePoolIsOut()
    {
        TestScene.Load("Tree");
        TestScene.Level.treeLife = 1000;
        TestScene.RemoveWiches();
        for (int i = 1; i < TestScene.Level.enemies.childCount; i++)
        {
            UnityEngine.Object.Destroy(TestScene.Enemy(i));
        }
        // One ghost for a wave of three or more; a frame that never ends fails on the timeout.
        Task run = Task.Run(() => TestScene.Until(() => TestScene.Range > 0.21f, 5000));
        Assert.True(run.Wait(TimeSpan.FromSeconds(60)), "the wave froze the frame");
    }

    [Fact]
    public void Job4_BackgroundSpawnsAFreeEnemyAtASpawnerHeadingForTheCentre()
    {
        // Seed 3 goes to Random.InitState in place of the default 1, so the spawn choices repeat
        // from run to run.
        TestScene.Load("Tree", 3);
        // All false at the start, so any enemy active on the first checked frame counts as newly
        // spawned.
        bool[] was = new bool[TestScene.Level.enemies.childCount];
        Ghost ghost = null;
        Wich wich = null;
        TestScene.Until(delegate
        {
            bool[] now = Active();
            for (int i = 0; i < now.Length; i++)
            {
                // The first new ghost sits 8 units from its parent's x origin. Its direction is -1
                // when its world x is negative and 1 otherwise, and the sprite at child (0, 1) is
                // fully opaque.
                if (now[i] && !was[i] && TestScene.Enemy(i).GetComponent<Ghost>() != null && ghost == null)
                {
                    ghost = TestScene.Enemy(i).GetComponent<Ghost>();
                    Assert.Equal(8, Mathf.Abs(ghost.transform.localPosition.x));
                    Assert.Equal(ghost.transform.position.x < 0 ? -1 : 1, ghost.direction);
                    Assert.Equal(1, ghost.transform.GetChild(0).GetChild(1).GetComponent<SpriteRenderer>().color.a);
                }
                // The first new Wich spawns at local y -1 and 8 units from the x origin.
                if (now[i] && !was[i] && TestScene.Enemy(i).GetComponent<Wich>() != null && wich == null)
                {
                    wich = TestScene.Enemy(i).GetComponent<Wich>();
                    Assert.Equal(-1, wich.transform.localPosition.y, 3);
                    Assert.Equal(8, Mathf.Abs(wich.transform.localPosition.x), 3);
                }
            }
            was = now;
            return ghost != null && wich != null;
        }, 1300);
        TestScene.Frames(80);
        // Eighty frames after it was found, the Wich is 4.5 units closer to x 0 than where it
        // spawned.
        Assert.Equal(3.5f, Mathf.Abs(wich.transform.localPosition.x), 3);
    }

    [Fact]
    public void Job5_AtFullSizeTheTreeShowsWholeAndTheWinCanvasLeadsToCredits()
    {
        TestScene.Load("Tree");
        // A very large treeLife stops enemies from ending the game during up to 20000 frames of
        // growth.
        TestScene.Level.treeLife = 100000;
        TestScene.RemoveWiches();
        TestScene.Until(() => TestScene.Level.win.activeSelf, 20000);
        // Full size is a Range of 1, which matches a world y of 10 under the same 10-to-1 ratio as
        // the wave test.
        Assert.Equal(1, TestScene.Range);
        Assert.Equal(10, TestScene.Level.world.position.y, 3);
        Assert.True(TestScene.Level.alien.activeSelf);
        Assert.False(TestScene.Level.gameOver);
        Program.Run("click Credits");
        Assert.Equal("Credits", TestScene.Scene);
    }

    [Fact]
    public void Job7_NoTreeLifeEndsTheGame_AndSubmitReloadsTree()
    {
        TestScene.Load("Tree");
        LevelManager level = TestScene.Level;
        // With no tree life, one waited second sets gameOver, shows the lose panel and clears the
        // player's keyboard flag.
        level.treeLife = 0;
        Program.Run("wait 1");
        Assert.True(level.gameOver);
        Assert.True(level.wilfrido.youLose.activeSelf);
        Assert.False(level.wilfrido.keyboard);
        Program.Run("submit");
        Assert.Equal("Tree", TestScene.Scene);
        // Submit reloads Tree as a fresh scene: a new LevelManager instance whose gameOver is
        // false.
        Assert.NotSame(level, TestScene.Level);
        Assert.False(TestScene.Level.gameOver);
    }

    [Fact]
    public void Job7_FallingBelowTheCameraEndsTheGameOnce()
    {
        TestScene.Load("Tree");
        Player hero = TestScene.Level.wilfrido;
        // Placed at x 12, y -1.7, the hero must fall until gameOver is set within 200 frames, and
        // end more than 8.5 units below the camera.
        hero.transform.position = new Vector3(12, -1.7f, 0);
        TestScene.Until(() => TestScene.Level.gameOver, 200);
        Assert.True(hero.transform.position.y < Camera.main.transform.position.y - 8.5f);
        // Once the panel is hidden, a further frame leaves it hidden, so the lose path does not
        // show it again on every frame.
        hero.youLose.SetActive(false);
        TestScene.Frames(1);
        Assert.False(hero.youLose.activeSelf);
    }

    [Fact]
    public void Job15_TheCameraFollowsTheWorldAndRevealsBushesAndBuildsHousesAsItRises()
    {
        TestScene.Load("Tree");
        // After one frame the camera matches the world's height to two decimals and sits at z -10.
        // The first bush starts shown and the first house hidden.
        Transform houses = Camera.main.GetComponent<LevelCamera>().houses, bushes = Camera.main.GetComponent<LevelCamera>().bushes;
        TestScene.Frames(1);
        Assert.Equal(TestScene.Level.world.position.y, Camera.main.transform.position.y, 2);
        Assert.Equal(-10, Camera.main.transform.position.z);
        Assert.True(bushes.GetChild(0).gameObject.activeSelf);
        Assert.False(houses.GetChild(0).gameObject.activeSelf);
        // The first house appears once the world reaches y 1, which is a Range near 0.1. Its build
        // spawns a "Build Particles(Clone)" object, while the second bush stays hidden.
        TestScene.Until(() => houses.GetChild(0).gameObject.activeSelf, 800);
        Assert.InRange(TestScene.Level.world.position.y, 1, 1.01f);
        Assert.NotNull(TestScene.Named("Build Particles(Clone)"));
        Assert.False(bushes.GetChild(1).gameObject.activeSelf);
    }
}
