/*
 * Pooled projectile that, after five seconds alive, stops its Rigidbody2D and deactivates so
 * PlayerShoot can reuse it.
 */
using UnityEngine;

public class Bullet : MonoBehaviour
{
    [HideInInspector] public int power;
    [HideInInspector] public float timer;
    void Update()
    {
        timer += Time.deltaTime;
        if (timer >= 5)
        {
            GetComponent<Rigidbody2D>().velocity = Vector2.zero;
            gameObject.SetActive(false);
        }
            
    }
}
