using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadingManager : MonoBehaviour
{
    private void Start()
    {
        // Inner call is the parameterless method below; outer starts it as a coroutine.
        StartCoroutine(StartCoroutine());
    }

    private IEnumerator StartCoroutine()
    {
        AsyncOperation async = SceneManager.LoadSceneAsync(SceneName.sceneName);
        // Checks once per frame until loading completes.
        while (!async.isDone)
        {
            yield return null;
        }
    }
}
