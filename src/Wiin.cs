/*
 * Credits loads the scene named "Credits".
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Wiin : MonoBehaviour
{
    public void Credits()
    {
        SceneManager.LoadScene("Credits");
    }
}
