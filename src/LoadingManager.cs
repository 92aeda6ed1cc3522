/*
 * On start, asynchronously loads the scene named in SceneName.sceneName, then checks each frame
 * until the load completes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadingManager : MonoBehaviour
{
    private void Start()
    {
        StartCoroutine(LoadSceneCoroutine());
    }

    private IEnumerator LoadSceneCoroutine()
    {
        AsyncOperation async = SceneManager.LoadSceneAsync(SceneName.sceneName);
        while (!async.isDone)
        {
            // Yielding null resumes next frame, so waiting never blocks the game.
            yield return null;
        }
    }
}
