/*
 * Runs one level, starting in Awake a tree-growth coroutine and a background enemy spawner. Growth
 * raises the tree material's range and lifts the world transform. At each fifth of growth it
 * pauses, stops background spawns and starts a wave through SourceCoroutine. When every wave enemy
 * has died, a queued event resumes growth. Full growth shows the alien and win canvas; gameOver,
 * set by Player, stops the coroutines and lets Submit reload the scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Gets all the level information. It is the core of the game
/// </summary>
public class LevelManager : MonoBehaviour
{
    #region Information
    /// <summary>
    /// Static instance assigned in Awake; Player and PlayerShoot read gameOver, treeLife and
    /// wilfrido through it, so it is null until this Awake has run.
    /// </summary>
    public static LevelManager levelManagerClass;

    /// <summary>
    /// Wilfrido alien to appear when the player wins
    /// </summary>
    public GameObject alien;

    /// <summary>
    /// Win canvas
    /// </summary>
    public GameObject win;

    /// <summary>
    /// true when the game stops to run
    /// </summary>
    [HideInInspector]
    public bool gameOver;
    #endregion

    #region World
    [Header("Information", order = 0), Header("World ▼", order = 1)]
    /// <summary>
    /// The world
    /// </summary>
    public Transform world;

    /// <summary>
    /// The life of the tree
    /// </summary>
    [Header("Tree ▼", order = 1)]
    public int treeLife;

    public SpriteRenderer tree;

    /// <summary>
    /// A curve that grows the top
    /// </summary>
    public AnimationCurve curve;
    #endregion

    #region Players
    /// <summary>
    /// Main character
    /// </summary>
    [Header("Players ▼", order = 1)]
    public Player wilfrido;
    #endregion

    #region Enemies
    /// <summary>
    /// Gates EnemiesCoroutine spawns; false while a wave from SourceCoroutine runs, set back to
    /// true by the queued event.
    /// </summary>
    bool Cenemies;

    /// <summary>
    /// The enemies
    /// </summary>
    [Header("Enemys ▼", order = 1)]
    public Transform enemies;

    /// <summary>
    /// The minimum and maximum time for a enemy to revive in seconds
    /// </summary>
    public Vector2 timetoRespawnEnemies;

    /// <summary>
    /// Where the enemies come from
    /// </summary>
    public Transform[] enemiesSpawners;
    #endregion

    #region Action
    /// <summary>
    /// Holds the pending AEvent; in the flow shown at most one is queued at a time, because growth
    /// stays paused until SourceCoroutine dequeues and executes it.
    /// </summary>
    AQueue<AEvent> events;
    #endregion

    void Awake()
    {
        levelManagerClass = this;

        events = new AQueue<AEvent>();
        // The startup event is enqueued and run at once, so both coroutines start during Awake.
        events.Enqueue(new AEvent(delegate { StartCoroutine(GrowUpCoroutine()); StartCoroutine(EnemiesCoroutine()); }));
        events.Dequeue().Execute();
    }

    void Update()
    {
        // After game over, Submit reloads the "Tree" scene.
        if (gameOver && Input.GetButtonDown("Submit"))
        {
            SceneManager.LoadScene("Tree");
        }
    }

    IEnumerator GrowUpCoroutine()
    {
        // grow is false while a wave runs; size is growth progress from 0 to 1; source counts
        // finished waves and sets the next pause point.
        bool grow = true;
        float size = 0;
        float source = 0;
        while (true)
        {
            if (gameOver)
            {
                break;
            }
            if (grow)
            {
                // Growth is per frame, not scaled by deltaTime: reaching 0.2 takes about 1334
                // frames.
                size += .00015f;
                if (size < 1)
                {
                    tree.material.SetFloat("_Range", curve.Evaluate(size));
                    // World y = (tree y + tree collider half height) times size, so at size 0.5
                    // the world sits halfway between 0 and the tree top.
                    world.position = new Vector3(world.position.x, (tree.transform.position.y + (tree.gameObject.GetComponent<Collider2D>().bounds.extents.y)) * size, world.position.z);
                    // Pause points are (1 + source) / 5: 0.2, 0.4, 0.6, 0.8. With source 4 the
                    // point is 1, which size cannot pass while below 1, so after four waves the
                    // else branch ends the level.
                    if (size > (1 + source) / 5)
                    {
                        grow = false;
                        Cenemies = false;
                        // Queued before the wave starts; SourceCoroutine runs it once all wave
                        // enemies die, advancing source and resuming growth and background spawns.
                        events.Enqueue(new AEvent(delegate { source += 1; grow = true; Cenemies = true; }));
                        // Wave size is 3 to 6 (the int Random.Range excludes 7) times the wave
                        // number: 3 to 6 for the first wave, 12 to 24 for the fourth.
                        StartCoroutine(SourceCoroutine(Random.Range(3, 7) * (int)(source + 1)));
                    }
                }
                else
                {
                    // Snaps the range and world height to their full values before showing the win
                    // objects and ending the coroutine.
                    tree.material.SetFloat("_Range", 1);
                    world.position = new Vector3(world.position.x, tree.transform.position.y + (tree.gameObject.GetComponent<Collider2D>().bounds.extents.y), world.position.z);
                    alien.SetActive(true);
                    win.SetActive(true);
                    yield break;
                }
            }
            yield return null;
        }
    }

    /// <summary>
    /// Each tick picks one random pooled child; if that child is already active, the tick spawns
    /// nothing and does not retry.
    /// </summary>
    IEnumerator EnemiesCoroutine()
    {
        Cenemies = true;
        while (true)
        {
            if (gameOver)
            {
                yield break;
            }
            if (Cenemies)
            {
                int indexEnemies = Random.Range(0, enemies.childCount);
                if (!enemies.GetChild(indexEnemies).gameObject.activeSelf)
                {
                    enemies.GetChild(indexEnemies).gameObject.transform.position = enemiesSpawners[Random.Range(0, enemiesSpawners.Length)].position;
                    // Spawners at negative world x give direction -1, all others give 1.
                    if (enemies.GetChild(indexEnemies).gameObject.transform.position.x < 0)
                    {
                        enemies.GetChild(indexEnemies).gameObject.GetComponent<Enemy>().direction = -1;
                    }
                    else
                    {
                        enemies.GetChild(indexEnemies).gameObject.GetComponent<Enemy>().direction = 1;
                    }
                    if (enemies.GetChild(indexEnemies).gameObject.GetComponent<Ghost>() != null)
                    {
                        enemies.GetChild(indexEnemies).gameObject.GetComponent<Ghost>().BecameVisible();
                    }
                    if (enemies.GetChild(indexEnemies).gameObject.GetComponent<Wich>() != null)
                    {
                        // Wich enemies start 1 unit lower and slide 4.5 units along local x,
                        // rightward when on the negative-x side and leftward otherwise.
                        enemies.GetChild(indexEnemies).gameObject.transform.position -= new Vector3(0, 1, 0);
                        enemies.GetChild(indexEnemies).gameObject.GetComponent<Wich>().t = Time.time;
                        // Started on this LevelManager because the enemy is still inactive here
                        // and Unity does not start coroutines on inactive objects; deactivating
                        // the enemy later does not stop it.
                        StartCoroutine(enemies.GetChild(indexEnemies).gameObject.GetComponent<Wich>().MoveCoroutine(enemies.GetChild(indexEnemies).gameObject.transform.localPosition, enemies.GetChild(indexEnemies).gameObject.transform.position.x < 0 ? (enemies.GetChild(indexEnemies).gameObject.transform.localPosition + new Vector3(4.5f, 0, 0)) : (enemies.GetChild(indexEnemies).gameObject.transform.localPosition - new Vector3(4.5f, 0, 0))));
                    }
                    enemies.GetChild(indexEnemies).gameObject.SetActive(true);
                }
            }
            // Background ticks wait twice the wave range: with timetoRespawnEnemies (1, 3), each
            // tick waits 2 to 6 seconds.
            yield return new WaitForSeconds(Random.Range(timetoRespawnEnemies.x * 2, timetoRespawnEnemies.y * 2));
        }
    }

    /// <summary>
    /// The enemies parameter counts spawns still to make and hides the Transform field, which is
    /// reached as this.enemies.
    /// </summary>
    IEnumerator SourceCoroutine(int enemies)
    {
        // Counts down through each spawned enemy's death delegate; the wave ends when it reaches
        // zero.
        int aliveEnemies = enemies;
        while (enemies > 0)
        {
            int indexEnemies = Random.Range(0, this.enemies.childCount);
            // Tries again each frame until it finds an inactive child, so a wave waits while every
            // pooled enemy is active.
            while (this.enemies.GetChild(indexEnemies).gameObject.activeSelf)
            {
                yield return null;
                indexEnemies = Random.Range(0, this.enemies.childCount);
            }
            // Replaces any earlier death delegate on this pooled enemy so its next death counts
            // toward this wave.
            this.enemies.GetChild(indexEnemies).gameObject.GetComponent<Enemy>().death = delegate { aliveEnemies--; };
            this.enemies.GetChild(indexEnemies).gameObject.transform.position = enemiesSpawners[Random.Range(0, enemiesSpawners.Length)].position;
            if (this.enemies.GetChild(indexEnemies).gameObject.transform.position.x < 0)
            {
                this.enemies.GetChild(indexEnemies).gameObject.GetComponent<Enemy>().direction = -1;
            }
            else
            {
                this.enemies.GetChild(indexEnemies).gameObject.GetComponent<Enemy>().direction = 1;
            }
            if (this.enemies.GetChild(indexEnemies).gameObject.GetComponent<Ghost>() != null)
            {
                this.enemies.GetChild(indexEnemies).gameObject.GetComponent<Ghost>().BecameVisible();
            }
            if (this.enemies.GetChild(indexEnemies).gameObject.GetComponent<Wich>() != null)
            {
                this.enemies.GetChild(indexEnemies).gameObject.transform.position -= new Vector3(0, 1, 0);
                this.enemies.GetChild(indexEnemies).gameObject.GetComponent<Wich>().t = Time.time;
                StartCoroutine(this.enemies.GetChild(indexEnemies).gameObject.GetComponent<Wich>().MoveCoroutine(this.enemies.GetChild(indexEnemies).gameObject.transform.localPosition, this.enemies.GetChild(indexEnemies).gameObject.transform.localPosition.x < 0 ? (this.enemies.GetChild(indexEnemies).gameObject.transform.localPosition + new Vector3(4.5f, 0, 0)) : (this.enemies.GetChild(indexEnemies).gameObject.transform.localPosition - new Vector3(4.5f, 0, 0))));
            }
            this.enemies.GetChild(indexEnemies).gameObject.SetActive(true);
            enemies--;
            // Wave spawns are spaced by a random float between the x and y of
            // timetoRespawnEnemies.
            yield return new WaitForSeconds(Random.Range(timetoRespawnEnemies.x, timetoRespawnEnemies.y));
        }
        while(aliveEnemies > 0)
        {
            yield return null;
        }
        // Runs the event queued in GrowUpCoroutine, which resumes growth.
        events.Dequeue().Execute();
    }

    /// <summary>
    /// Waits until 1.5 seconds of Time.time have passed, then ends with no other effect.
    /// </summary>
    IEnumerator EarthquakeCoroutine()
    {
        float t = Time.time;
        while (Time.time <= t + 1.5f)
        {
            yield return null;
        }
    }
}
