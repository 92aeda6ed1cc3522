using UnityEngine;
using UnityEngine.SceneManagement;

public class Lobby : MonoBehaviour
{
    /// <summary>
    /// Public so it can be called from outside as well as from the Submit button in Update.
    /// </summary>
    public void Tree()
    {
        SceneManager.LoadScene("Tree");
    }

    // Update is called once per frame
    void Update()
    {
        if(Input.GetButtonDown("Submit"))
        {
            Tree();
        }
    }
}
