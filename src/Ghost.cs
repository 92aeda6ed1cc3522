/*
 * Drives the ghost enemy. Each frame it steps a fixed amount along local x toward its direction
 * while bobbing on a sine wave in y, and yaws 0 or 180 degrees to face its travel. Touching the
 * object named Tree costs the tree one life, fires the death callback, starts an earthquake and
 * fades the ghost out. Bullets subtract their power until life would reach zero or below; then the
 * same callback and fade follow. Life is refilled to maxLife in both cases.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Ghost : Enemy
{
    public float speed;  // Rapidez del fantasma
    public float amplitude; // Amplitud de a oscilación
    /// <summary>
    /// Phase of the vertical bob in radians. It advances 0.05 per frame, so both the bob and the
    /// horizontal step depend on frame rate.
    /// </summary>
    float angle; // Inclinaciónn de giro sinoidal
    public Color color;

    void Update()
    {
        if(direction<0) // Derecha
        {
            transform.rotation = Quaternion.Euler(0f, 0f, 0f);
            // y is set to an absolute value, not an offset, so the ghost swings between -amplitude
            // and +amplitude around local y 0.
            transform.localPosition = new Vector3(transform.localPosition.x + speed, Mathf.Sin(angle)*amplitude, transform.localPosition.z);
        }
        else // Izquierda
        {
            transform.rotation = Quaternion.Euler(0f, 180f, 0f);
            transform.localPosition = new Vector3(transform.localPosition.x - speed, Mathf.Sin(angle)*amplitude, transform.localPosition.z);
        }
        angle += 0.05f;
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
    if(collision.gameObject.name == "Tree")
        {
            LevelManager.levelManagerClass.treeLife -= 1;
            // Refilled so the ghost has full life if it is activated again.
            if(life<maxLife)
            {
                life = maxLife;
            }
            if(death!=null) //Delegado
            {
                // Cleared right after the call so the callback runs at most once, even if more
                // triggers arrive during the one-second fade while the ghost is still active.
                death();
                death = null;
            }
            StartCoroutine(LevelManager.levelManagerClass.wilfrido.Earthquake());
            StartCoroutine(BecameInvisible());
        }
        else if(collision.gameObject.tag == "Bullet")
        {
            Instantiate(waterParticlesPrefab, transform.position, Quaternion.Euler(0f, 0f, 0f));
            collision.gameObject.SetActive(false);
            // For example, life 3 and power 1 leaves 2; life 1 and power 1 gives 0, which counts
            // as defeat.
            if(life - collision.gameObject.GetComponent<Bullet>().power > 0)
            {
                life -= collision.gameObject.GetComponent<Bullet>().power;
            }
            else
            {
                life = maxLife;
                if(death!=null) //Delegado
                {
                    death();
                    death = null;
                }
                StartCoroutine(BecameInvisible());
            }
        }
    }

    public void BecameVisible()
    {
        // Children 1 to 3 of the first child are the tinted sprites. This restores them to the
        // stored color at full opacity.
        for(int i = 1; i < 4; i++)
        {
            transform.GetChild(0).GetChild(i).gameObject.GetComponent<SpriteRenderer>().color = new Color(color.r, color.g, color.b, 1);
        }
    }

    IEnumerator BecameInvisible()
    {
        float t = Time.time;
        // Alpha falls linearly from 1 toward 0 over one second of game time. After the loop it is
        // forced to exactly 0 and the object is disabled.
        while(Time.time <= t +1)
        {
            for(int i = 1; i < 4; i++)
            {
            transform.GetChild(0).GetChild(i).gameObject.GetComponent<SpriteRenderer>().color = new Color(color.r, color.g, color.b, 1-(Time.time-t));
            }
            yield return null;
        }
        for(int i = 1; i < 4; i++)
        {
            transform.GetChild(0).GetChild(i).gameObject.GetComponent<SpriteRenderer>().color = new Color(color.r, color.g, color.b, 0);
        }
        gameObject.SetActive(false);
    }
}
