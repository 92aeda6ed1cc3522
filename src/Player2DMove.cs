/*
 * Moves the character horizontally in FixedUpdate from an input axis, building moveVector.x either
 * directly or by accelerating toward plus or minus speed. The transform is moved directly rather
 * than through the Rigidbody2D. It drives the animator's "Walk" bool and flips child 0's x scale
 * toward the input; PlayerShoot reads that scale for bullet direction. Player2DJump changes speed
 * and accelerated while airborne.
 */
using UnityEngine;

[DisallowMultipleComponent]
public class Player2DMove : MonoBehaviour
{
    #region Information
    /// <summary>
    /// moveBtn gates reading input; Cwalk gates all movement and the walk animation.
    /// </summary>
    [HideInInspector] public bool moveBtn;
    //The axis where it will move
    [Header("Information", order = 0), Header("Move button ▼", order = 1)]
    public float moveBtnDirection;
    //The Button
    public string moveBtnName;
    #endregion

    #region Move
    //Active the action
    [Space, Header("Move ▼", order = 1)]
    public bool Cwalk;
    /// <summary>
    /// Mirrors the value last sent to the animator's "Walk" bool, so most branches send it only on
    /// changes.
    /// </summary>
    bool walk;
    //The vector for the movement
    public Vector3 moveVector;
    //Speed of the object
    public float speed;
    //Is there acceleration?
    public bool accelerated;
    //If it's really necesary to set
    public float acceleration;
    #endregion

    #region Components
    Animator antr;
    Player2DJump p2dj;
    //Returns if the object moves
    public bool Pwalk { get { return walk; } }
    //Return the x acceleration
    public float PxAcceleration { get { return moveVector.x; } }
    #endregion

    void Awake()
    {
        moveBtn = true;
        Cwalk = true;
        moveVector = new Vector3(0, 0, 0);
        walk = false;
        //Components
        antr = GetComponentInChildren<Animator>();
        p2dj = GetComponent<Player2DJump>();
    }

    void FixedUpdate()
    {
        // Needs a Player on this object; input is zero while its keyboard flag or moveBtn is off.
        if (GetComponent<Player>().keyboard)
        {
            if (moveBtn)
            {
                moveBtnDirection = Input.GetAxis(moveBtnName);
            }
            else
            {
                moveBtnDirection = 0;
            }
        }
        else
        {
            moveBtnDirection = 0;
        }

        //Enable the movement
        if (Cwalk)
        {
            //If the object has acceleration
            if (accelerated)
            {
                // Inputs within plus or minus 0.1 count as released; otherwise each step adds
                // input times acceleration, clamped to speed: with acceleration 0.5 and speed 3,
                // full input reaches 3 in six steps.
                if (moveBtnDirection <= -0.1f || moveBtnDirection >= 0.1f)
                {
                    moveVector.x += moveBtnDirection * acceleration;
                    if (moveVector.x < -speed)
                    {
                        moveVector.x = -speed;
                    }
                    if (moveVector.x > speed)
                    {
                        moveVector.x = speed;
                    }
                }
                else if (moveVector.x > 0)
                {
                    // Released input decelerates by acceleration per step, snapping to 0 instead
                    // of crossing it: 0.3 with acceleration 0.5 becomes 0.
                    if (moveVector.x - acceleration < 0)
                        moveVector.x = 0;
                    else
                        moveVector.x -= acceleration;
                }
                else if (moveVector.x < 0)
                {
                    if (moveVector.x + acceleration > 0)
                        moveVector.x = 0;
                    else
                        moveVector.x += acceleration;
                }
            }
            else
            {
                // Velocity follows input directly; Player2DJump switches to this mode in the air.
                moveVector.x = moveBtnDirection * speed;
            }
            // Any nonzero input counts here, even inside the 0.1 dead zone used above.
            if (moveBtnDirection != 0)
            {
                if (p2dj != null)
                {
                    // While Player2DJump reports airborne, the walk animation is forced off every
                    // step.
                    if (!p2dj.Pjump)
                    {
                        if (!walk)
                        {
                            //Animation
                            try
                            {
                                antr.SetBool("Walk", true);
                            }
                            catch (System.Exception e)
                            {
                                print(e.Message);
                            }
                            walk = true;
                        }
                    }
                    else
                    {
                        //Animation
                        try
                        {
                            antr.SetBool("Walk", false);
                        }
                        catch (System.Exception e)
                        {
                            print(e.Message);
                        }
                        walk = false;
                    }
                }
                else
                {
                    if (!walk)
                    {
                        //Animation
                        try
                        {
                            antr.SetBool("Walk", true);
                        }
                        catch (System.Exception e)
                        {
                            print(e.Message);
                        }
                        walk = true;
                    }
                }
            }
            else
            {
                if (walk)
                {
                    //Animation
                    try
                    {
                        antr.SetBool("Walk", false);
                    }
                    catch (System.Exception e)
                    {
                        print(e.Message);
                    }
                    walk = false;
                }
            }
            // Positive input sets -0.1, negative sets 0.1, and zero keeps the last facing.
            if (moveBtnDirection > 0) transform.GetChild(0).localScale = new Vector2(-.1f, transform.GetChild(0).localScale.y);
            else if (moveBtnDirection < 0) transform.GetChild(0).localScale = new Vector2(.1f, transform.GetChild(0).localScale.y);

            // Scaled by the fixed step because this runs in FixedUpdate.
            transform.position += moveVector * Time.fixedDeltaTime;
        }
        else
        {
            // moveVector is kept but not applied while Cwalk is off.
            if (walk)
            {
                //Animation
                try
                {
                    antr.SetBool("Walk", false);
                }
                catch (System.Exception e)
                {
                    print(e.Message);
                }
                walk = false;
            }
        }
    }
}
