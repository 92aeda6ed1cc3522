/*
 * Follows the world object every frame, keeping 10 units toward negative z. As the camera rises it
 * reveals scenery: each inactive bush or house child whose y is at or below the camera's y is
 * activated, and houses also spawn build particles.
 */
using UnityEngine;

public class LevelCamera : MonoBehaviour
{
    public Transform bushes;
    public Transform houses;
    public GameObject buildParticlesPrefab;

    void Update()
    {
        transform.position = LevelManager.levelManagerClass.world.transform.position - new Vector3(0, 0, 10);
        for(int i = 0; i < bushes.transform.childCount; i++)
        {
            // The activeSelf check means each child is revealed once, and a house's particles
            // spawn once, for as long as the child stays active.
            if(transform.position.y >= bushes.GetChild(i).position.y && !bushes.GetChild(i).gameObject.activeSelf)
            {
                bushes.GetChild(i).gameObject.SetActive(true);
            }
        }
        for(int i = 0; i < houses.transform.childCount; i++)
        {
            if(transform.position.y >= houses.GetChild(i).position.y && !houses.GetChild(i).gameObject.activeSelf)
            {
                Instantiate(buildParticlesPrefab, houses.GetChild(i).position, Quaternion.Euler(0f, 0f, 0f));
                houses.GetChild(i).gameObject.SetActive(true);
            }
        }
    }
}
