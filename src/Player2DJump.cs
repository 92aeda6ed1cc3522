/*
 * Jumping for a Rigidbody2D character: reads the jump button, launches by setting velocity, raises
 * gravityScale while descending and detects landing with downward raycasts against layer. One
 * mid-air second jump is allowed after a delay, or at once after walking off a ledge. While
 * airborne it replaces Player2DMove's speed and turns off its acceleration, restoring both on
 * landing.
 */
using System.Collections;
using UnityEngine;

[DisallowMultipleComponent]
public class Player2DJump : MonoBehaviour
{
    #region Information
    /// <summary>
    /// CjumpBtn gates reading the button; Cjump gates all jump logic.
    /// </summary>
    [HideInInspector]
    public bool CjumpBtn;
    bool jumpBtn;
    [Header("Information", order = 0), Header("Jump button ▼", order = 1)]
    public string jumpBtnName;
    #endregion

    #region Jump
    [Space, HideInInspector]
    public bool Cjump;
    /// <summary>
    /// True while airborne, including after walking off a ledge; false once a landing ray hits.
    /// </summary>
    bool jump;
    /// <summary>
    /// Is the player jumpping?
    /// </summary>
    public bool Pjump { get { return jump; } set { jump = value; } }
    [Header("Jump ▼")]
    [SerializeField] float force;
    //Change the force of the jump
    public float Pforce { get { return force; } set { force = value; } }
    public LayerMask layer;
    public float distancefromFloor;
    /// <summary>
    /// Ray length, twice distancefromFloor; recomputed in OnValidate and Awake.
    /// </summary>
    float threshold;
    /// <summary>
    /// gravityScale used while descending; swapped in only when the scale is exactly 1 and reset to
    /// 1 only when it equals this value.
    /// </summary>
    public float gravity;
    [HideInInspector]
    public float lastY;
    #endregion

    #region Second jump
    [Space, Header("Second jump ▼", order = 1)]
    public bool C_secondJump;
    /// <summary>
    /// Allows one mid-air jump; set by ActivateSecondJump after the delay, or at once when walking
    /// off a ledge.
    /// </summary>
    bool secondJump;
    public float timetoActivetheSecondJump;
    #endregion

    #region Components
    [Header("Components", order = 0)]
    Animator antr;
    Rigidbody2D rb;
    Collider2D coll;
    Player2DMove p2dm;
    /// <summary>
    /// Cached in Awake because the airborne code turns Player2DMove.accelerated off; p2dmSpeed
    /// keeps the ground speed for landing.
    /// </summary>
    bool p2dmAccelerated;
    float p2dmSpeed;
    #endregion

    private void OnValidate()
    {
        threshold = distancefromFloor * 2;
    }

    void Awake()
    {
        CjumpBtn = true;
        Cjump = true;
        threshold = distancefromFloor * 2;
        //Componentes
        coll = GetComponent<Collider2D>();
        rb = GetComponent<Rigidbody2D>();
        antr = GetComponentInChildren<Animator>();
        p2dm = GetComponent<Player2DMove>();
        if(p2dm.accelerated)
        {
            p2dmAccelerated = true;
        }
    }

    void Update()
    {
        // Needs a Player on this object; the button is read only while its keyboard flag and
        // CjumpBtn are true.
        if (GetComponent<Player>().keyboard)
        {
            if (CjumpBtn)
            {
                jumpBtn = Input.GetButtonDown(jumpBtnName);
            }
            else
            {
                jumpBtn = false;
            }
        }
        else
        {
            jumpBtn = false;
        }

        //jump
        if (Cjump)
        {
            if (jump)
            {
                // Landing is tested only once upward velocity is 2.5 or less, so the ground under
                // a fresh takeoff does not end the jump.
                if (rb.velocity.y <= 2.5f)
                {
                    if (rb.gravityScale == 1)
                    {
                        rb.gravityScale = gravity;
                    }
                    // Rays start at the left edge, center and right edge of the collider (x = 1,
                    // 0, -1 through -x), distancefromFloor above the feet.
                    for (int x = 1; x >= -1; x--)
                    {
                        for (int y = 1; y >= -1; y--)
                        {
                            Vector2 origin = new Vector2(transform.position.x + (coll.bounds.extents.x * -x), transform.position.y - coll.bounds.extents.y + distancefromFloor);
                            Debug.DrawRay(origin, (Vector2.down * threshold), Color.cyan);
                            RaycastHit2D raydown = Physics2D.Raycast(origin, Vector2.down, threshold, layer);
                            if (raydown.collider != null)
                            {
                                // With distancefromFloor 0.1 the ray reaches 0.1 below the feet,
                                // and a hit within 0.2 of the collider bottom counts as landing.
                                if (Mathf.Abs(transform.position.y - coll.bounds.extents.y - raydown.point.y) < threshold)
                                {
                                    jump = false;
                                    if (rb.gravityScale == gravity)
                                    {
                                        rb.gravityScale = 1;
                                    }
                                    if (secondJump)
                                    {
                                        secondJump = false;
                                    }
                                    //Animación
                                    try
                                    {
                                        antr.SetBool("Jump", false);
                                    }
                                    catch (System.Exception e)
                                    {
                                        print(e.Message);
                                    }
                                    // Restores the ground speed and acceleration saved at takeoff.
                                    if (p2dm != null && p2dmAccelerated)
                                    {
                                        p2dm.speed = p2dmSpeed;
                                        p2dm.accelerated = true;
                                    }
                                    break;
                                }
                            }
                        }
                    }
                }
                lastY = transform.position.y;
            }

            //Second jump
            if (C_secondJump && jumpBtn && secondJump && jump)
            {
                secondJump = false;
                lastY = transform.position.y;
                // Replaces the velocity, zeroing its horizontal part, with half the jump force
                // upward.
                rb.velocity = new Vector2(0, force/2);
            }

            //if the player is on the ground
            if (jumpBtn && !jump)
            {
                jump = true;
                // Started by name; enables the second jump after timetoActivetheSecondJump if
                // still airborne.
                StartCoroutine("ActivateSecondJump");
                lastY = transform.position.y;
                // Horizontal Rigidbody2D velocity is zeroed; horizontal motion comes from
                // Player2DMove moving the transform.
                rb.velocity = new Vector2(0, force);
                //Animation
                try
                {
                    antr.SetBool("Jump", true);
                }
                catch (System.Exception e)
                {
                    print(e.Message);
                }
                if (p2dm != null && p2dmAccelerated)
                {
                    p2dmSpeed = p2dm.speed;
                    // Air speed is the current horizontal moveVector magnitude, floored at half
                    // the ground speed: with speed 6, moveVector.x 2 gives 3 and 5 gives 5.
                    p2dm.speed = Mathf.Sqrt(Mathf.Pow(p2dm.moveVector.x, 2) + Mathf.Pow(p2dm.moveVector.z, 2));
                    if (p2dm.speed <= p2dmSpeed / 2)
                    {
                        p2dm.speed = p2dmSpeed / 2;
                    }
                    // With acceleration off, Player2DMove sets moveVector.x straight from input
                    // times this air speed.
                    p2dm.accelerated = false;
                }
            }
            if (!jump)
            {
                //chever if the player is on the ground
                if (rb.velocity.y < -1)
                {
                    //Needs a floor
                    Vector2 origin = new Vector2(transform.position.x, transform.position.y - coll.bounds.extents.y + distancefromFloor);
                    Debug.DrawRay(origin, (Vector2.down * threshold), Color.cyan);
                    RaycastHit2D raydown = Physics2D.Raycast(origin, Vector2.down, threshold, layer);
                    if (raydown.collider == null)
                    {
                        jump = true;
                        secondJump = true;
                        lastY = transform.position.y;
                        //Animation
                        try
                        {
                            antr.SetBool("Jump", true);
                        }
                        catch (System.Exception e)
                        {
                            print(e.Message);
                        }
                        if (p2dm != null && p2dmAccelerated)
                        {
                            p2dmSpeed = p2dm.speed;
                            // Halves the speed, e.g. 6 becomes 3, until landing restores it.
                            p2dm.speed = p2dmSpeed / 2;
                            p2dm.accelerated = false;
                        }
                    }
                }
            }
        }
        else
        {
            jumpBtn = false;
        }
    }

    /// <summary>
    /// Allows the second jump once timetoActivetheSecondJump has passed, if the player is still in the air.
    /// </summary>
    IEnumerator ActivateSecondJump()
    {
        yield return new WaitForSeconds(timetoActivetheSecondJump);
        if (jump)
        {
            secondJump = true;
        }
    }
}
