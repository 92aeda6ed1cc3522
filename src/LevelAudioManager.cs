/*
 * Adds this level's sound effects to AudioManager and exposes the most recently awakened instance
 * through a static field, so other scripts can play them. After game over, pressing Submit reloads
 * the Tree scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LevelAudioManager : AudioManager
{
    [Header ("Player audios ▼", order = 1)]

    [Header ("> Wilfrido Shoot ▼", order = 2)]
    public Sfx wilfridoShoot;

    [Header ("> Deaths ▼", order = 2)]
    [Header (">> By burner ▼", order = 3)]
    public Sfx sizzle;

    [Header ("Wich ▼", order = 1)]
    public Sfx shootFireBall;

    public static LevelAudioManager levelAudioManagerClass;

    public void Awake()
    {
        // Assigned in Awake so scripts that use it from Start or later find it already set.
        levelAudioManagerClass = this;
    }

    private void Update()
    {
        if(LevelManager.levelManagerClass.gameOver && Input.GetButtonDown("Submit"))
        {
            ResetLevel();
        }
    }

    public void ResetLevel()
    {
        SceneManager.LoadScene("Tree");
    }
}
