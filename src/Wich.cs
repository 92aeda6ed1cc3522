/*
 * Drives the Wich enemy. It turns to face its direction and, when MoveCoroutine runs, slides
 * between two points, then casts a fire ball every two seconds while active. Each fire ball grows
 * from zero to full scale at the cast point over timetoGenerateFireBall, then gets gravity and a
 * launch velocity aimed at the wilfrido object. Bullets reduce life by their power; at zero or
 * below, the death callback fires once, death particles spawn, and the object is disabled with its
 * life refilled.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Wich : Enemy
{
    public GameObject fireBall; 
    /// <summary>
    /// Time of the last cast. AttackCoroutine casts again only once more than 2 s have passed since
    /// this value.
    /// </summary>
    [HideInInspector] public float t;
    public float timetoGenerateFireBall;
    public GameObject deathParticles;

    void Update()
    {
        if(direction<0) // Derecha
        {
            transform.rotation = Quaternion.Euler(0f, 180f, 0f);
        }
        else // Izquierda
        {
            transform.rotation = Quaternion.Euler(0f, 0f, 0f);
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.gameObject.tag == "Bullet")
        {
            Instantiate(waterParticlesPrefab, transform.position, Quaternion.Euler(0f, 0f, 0f));
            collision.gameObject.SetActive(false);
            // For example, life 2 and power 1 leaves 1; life 1 and power 2 counts as defeat.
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
                Instantiate(deathParticles, transform.position, Quaternion.Euler(0f, 0f, 0f));
                // Deactivation stops this object's coroutines, which ends the attack loop.
                gameObject.SetActive(false);
            }
        }
    }

    public IEnumerator MoveCoroutine(Vector2 a, Vector2 b)
    {
        float t = Time.time;
        // Linear slide over 1.5 s. At 0.75 s, the position is the midpoint of a and b.
        while(Time.time <= t + 1.5f)
        {
            transform.localPosition = a + (b - a) * ((Time.time - t) / 1.5f);
            yield return null;
        }
        transform.localPosition = b;
        // Attacks begin only if the Wich is still active when the slide ends.
        if(gameObject.activeSelf)
        {
            StartCoroutine(AttackCoroutine());
        }
    }

    public IEnumerator AttackCoroutine()
    {
        while(gameObject.activeSelf)
        {
            if(Time.time > t + 2)
            {
                t = Time.time;
                CastFireBall();
            }
            yield return null;
        }
    }

    public void CastFireBall()
    {
        // The fire ball appears at the eighth child of the first child and uses the Wich's facing
        // rotation.
        GameObject fireBallInstance = Instantiate(fireBall, transform.GetChild(0).GetChild(7).position, transform.rotation);
        fireBallInstance.name = "Fire Ball";
        if(LevelAudioManager.levelAudioManagerClass.shootFireBall!=null)
        {
            LevelAudioManager.levelAudioManagerClass.ReproduceSfx(LevelAudioManager.levelAudioManagerClass.shootFireBall);
        }
        StartCoroutine(FireBallCoroutine(fireBallInstance));
    }

    IEnumerator FireBallCoroutine(GameObject fireBall)
    {
        float t = Time.time;
        // Scale grows linearly from zero. The try/catch absorbs the exception thrown when the fire
        // ball has been destroyed while growing.
        while(Time.time <= t + timetoGenerateFireBall)
        {
            try
            {
                fireBall.transform.localScale = Vector3.zero + Vector3.one * ((Time.time - t) / timetoGenerateFireBall);
            }
            catch(System.Exception){}
            yield return new WaitForSeconds(Time.deltaTime);
        }
        try
        {
            fireBall.transform.localScale = Vector3.one;
        }
        catch(System.Exception){}
        // Unity's == treats a destroyed object as null, so the launch is skipped when the fire
        // ball is already gone.
        if(fireBall == null)
        {
            yield break;
        }
        fireBall.GetComponent<Rigidbody2D>().gravityScale = 1f;
        // Every 0 * Distance term vanishes, so the flight time is fixed at 2 s: vx = dx/2 and vy =
        // (dy + 0.5*9.81*4)/2, aiming at the target's position at launch under 9.81 downward
        // gravity. Example: a target 4 right and 1 below gives vx 2 and vy 9.31; after 2 s, y =
        // 18.62 - 19.62 = -1.
        fireBall.GetComponent<Rigidbody2D>().velocity = new Vector2((LevelManager.levelManagerClass.wilfrido.transform.position.x - fireBall.transform.position.x) / (0 * Vector2.Distance(LevelManager.levelManagerClass.wilfrido.transform.position, fireBall.transform.position) + 2), (LevelManager.levelManagerClass.wilfrido.transform.position.y - fireBall.transform.position.y + ((0.5f*9.81f)*Mathf.Pow(0 * Vector2.Distance(LevelManager.levelManagerClass.wilfrido.transform.position, fireBall.transform.position) + 2, 2)))/(0 * Vector2.Distance(LevelManager.levelManagerClass.wilfrido.transform.position, fireBall.transform.position) + 2));
    }
}
