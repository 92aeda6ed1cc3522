/*
 * Play stores "Tree" in SceneName, then loads the "Loading" scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LobbyManager : MonoBehaviour
{
    public void Play()
    {
        SceneName.sceneName = "Tree";
        SceneManager.LoadScene("Loading");
    }
}
