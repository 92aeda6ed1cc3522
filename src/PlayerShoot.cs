/*
 * Fires pooled bullets on Fire1 with a 0.25 s cooldown while the main character's keyboard flag is
 * on. Shoot places a free bullet at aim and sends it left or right from the character's facing
 * scale; Bullet deactivates itself later, returning it to the pool.
 */
using UnityEngine;

public class PlayerShoot : MonoBehaviour
{
    /// <summary>
    /// CShoot gates shooting; shoot is false during the cooldown after a shot.
    /// </summary>
    bool CShoot;
    bool shoot;
    float timer;
    
    public Transform aim;
    
    [SerializeField] Transform bulletPrefabs;
    public int bulletPower;
    [SerializeField]float bulletForce;

    private void Awake()
    {
        CShoot = true;
        shoot = true;
        timer = 0;
    }

    private void Update()
    {
        if (CShoot)
        {
            if(LevelManager.levelManagerClass.wilfrido.keyboard)
            {
                if (Input.GetButtonDown("Fire1") && shoot)
                {
                    shoot = false;
                    timer = 0;
                    Shoot();
                }
                // The cooldown timer advances only while input is enabled; 0.25 s after a shot,
                // shoot becomes true again.
                timer += Time.deltaTime;
                if (timer >= .25f)
                {
                    shoot = true;
                }
            }
        }
		else
		{
            if (timer != 0) timer = 0;
		}
    }

    public void Shoot()
    {
        // Uses the first inactive pooled child; if every child is active, the call does nothing.
        for (int i = 0; i < bulletPrefabs.childCount; i++)
        {
            if (!bulletPrefabs.GetChild(i).gameObject.activeSelf)
            {
                aim.gameObject.transform.GetChild(0).GetComponent<Animator>().SetTrigger("Shoot");
                bulletPrefabs.GetChild(i).gameObject.transform.position = aim.transform.position;
                bulletPrefabs.GetChild(i).gameObject.GetComponent<Bullet>().power = bulletPower;
                // Resetting the Bullet timer restarts its five-second lifetime.
                bulletPrefabs.GetChild(i).gameObject.GetComponent<Bullet>().timer = 0;
                bulletPrefabs.GetChild(i).gameObject.SetActive(true);
                Rigidbody2D rb = bulletPrefabs.GetChild(i).GetComponent<Rigidbody2D>();
                // A positive child 0 x scale, left by negative input, sends the bullet left;
                // otherwise right.
                if (LevelManager.levelManagerClass.wilfrido.gameObject.transform.GetChild(0).localScale.x > 0)
                {
                    rb.velocity = -Vector2.right * bulletForce;
                }
                else
                {
                    rb.velocity = Vector2.right * bulletForce;
                }
                    

                if(LevelAudioManager.levelAudioManagerClass.wilfridoShoot != null)
                    LevelAudioManager.levelAudioManagerClass.ReproduceSfx(LevelAudioManager.levelAudioManagerClass.wilfridoShoot);

                // Stops after firing one bullet.
                break;
            }
        }
    }
}
