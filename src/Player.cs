/*
 * Handles the main character's collider mode, losing conditions and fire-ball hits. The keyboard
 * flag it clears on losing gates input in the move, jump and shoot scripts.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(Player2DMove))]
public class Player : MonoBehaviour
{
    [HideInInspector] public bool keyboard;

    public LayerMask layer;

    public GameObject explosionPrefab;
    public GameObject youLose;

    void Awake()
    {
        keyboard = true;
    }

    private void Update()
    {
        // The ray starts 0.2 above the collider bottom and runs upward for the collider's full
        // height.
        Vector2 origin = new Vector2(transform.position.x, transform.position.y - GetComponent<Collider2D>().bounds.extents.y + .2f);
        Debug.DrawRay(origin, Vector2.up * GetComponent<Collider2D>().bounds.extents.y * 2, Color.red);
        RaycastHit2D rayUp = Physics2D.Raycast(origin, Vector2.up, GetComponent<Collider2D>().bounds.extents.y * 2, layer);
        // While anything on layer lies in that column, the collider acts as a trigger, so it
        // passes through instead of colliding.
        if (rayUp.collider != null)
        {
            GetComponent<Collider2D>().isTrigger = true;
        }
        else
        {
            GetComponent<Collider2D>().isTrigger = false;
        }

        // Loses when tree life is at or below zero or the player is more than 8.5 units below the
        // camera.
        if (LevelManager.levelManagerClass.treeLife <= 0 || transform.position.y < Camera.main.gameObject.transform.position.y - 8.5f)
        {
            // The gameOver guard makes these steps run once.
            if (!LevelManager.levelManagerClass.gameOver)
            {
                keyboard = false;
                LevelManager.levelManagerClass.gameOver = true;
                youLose.SetActive(true);
            }
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.name == "Fire Ball")
        {
            StartCoroutine(Earthquake());
            // Pushes away from the fire ball: (-190, 190) when it is to the right, otherwise (190,
            // 190).
            GetComponent<Rigidbody2D>().AddForce(collision.gameObject.transform.position.x - transform.position.x > 0 ? new Vector3(-190, 190, 0) : new Vector3(190, 190, 0));
            Destroy(collision.gameObject);
            Instantiate(explosionPrefab, transform.position, Quaternion.Euler(0, 0, 0));
        }
    }

    public IEnumerator Earthquake()
    {
        float t = Time.time;
        float angle = 0;
        while (Time.time < t + 1.5f)
        {
            // The offset grows from 0 to 0.075 over 1.5 s; Sin and Cos take radians, so the
            // direction turns 15 radians per frame, and offsets add up on the camera.
            Camera.main.gameObject.transform.position += new Vector3(Mathf.Sin(angle), Mathf.Cos(angle), 0) * .075f * ((Time.time - t)/1.5f);
            angle += 15;
            yield return null;
        }
    }
}
