using UnityEngine;
using UnityEngine.SceneManagement;

public class Credits : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // Either the Submit button or the A key leaves the credits and loads the Lobby scene by
        // name.
        if(Input.GetButtonDown("Submit") || Input.GetKeyDown(KeyCode.A))
        {
            SceneManager.LoadScene("Lobby");
        }
    }
}
