/*
 * Moves one enemy car up the road and, on later levels, makes it change lanes beside the player.
 * Its intended position lives in xPos and yPos, which FixedUpdate advances and writes back to the
 * rigidbody while neither this car nor the player is dead. A repeating MoveSignal call arms a lane
 * change. When the player is within 5 vertical units, the car picks a side and drifts that way
 * with an indicator lit for up to 2 seconds, unless a short side ray is blocked. Die, bullets,
 * player hits while the Controller's force flag is set, and other enemies all end it in an
 * explosion or an immediate destroy.
 */
using UnityEngine;

public class Enemy : MonoBehaviour {

    private Rigidbody2D rb;
    private float speed;
    private bool dead;
    private bool signal;
    private bool signalMove;
    private bool forward;

    public GameObject player;

    private float xPos;
    private float yPos;
    private float signalTimer;
    private int signalSide;

    /// <summary>
    /// These are recast only while a player exists; otherwise the road check at the end of
    /// FixedUpdate reuses the last results, whose collider is null if nothing was ever cast.
    /// </summary>
    RaycastHit2D hit2dLeft;
    RaycastHit2D hit2dRight;

    void Start() {

        //finds player and rigidbody component
        player = GameObject.FindGameObjectWithTag("Player");
        rb = GetComponent<Rigidbody2D>();

        //initializes speed, try to not to hit other enemies on road
        speed = 3f;
        dead = false;
        signal = false;
        signalMove = false;

        // These hold the intended position; writing them to rb.position each step overrides any
        // drift from physics pushes.
        xPos = rb.position.x;
        yPos = rb.position.y;

        signalSide = 0;
        signalTimer = 0f;

        // A missing key reads as 0, so levels 0 and 1 both keep the car in its lane, because
        // MoveSignal is never scheduled for them.
        if (PlayerPrefs.GetInt("currentLevel") <= 1)
        { forward = true; }
        else
        {
            forward = false;
            // The first call comes after 1 second and then one comes every second; signalMove
            // stays true until a signal consumes it.
            InvokeRepeating("MoveSignal", 1f, 1f);
        }
    }



    void FixedUpdate() {

        //if player isnt null
        if (player != null)
        {
            //position ray cast
            hit2dRight = Physics2D.Raycast(rb.position, transform.right, 0.7f);
            hit2dLeft = Physics2D.Raycast(rb.position, -transform.right, 0.7f);

            //movement process
            if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "Game")
            {
                if (!Camera.main.GetComponent<Game>().startCounter)
                {
                    // In FixedUpdate deltaTime is the fixed step, so at 50 steps per second the
                    // car climbs 0.07 units per step.
                    yPos += 3.5f * Time.deltaTime;
                }
            }
            else if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "Infinite")
            {
                if (!Camera.main.GetComponent<Infinite>().startCounter)
                {
                    yPos += 3.5f * Time.deltaTime;
                }
            }

            if (!player.GetComponent<Controller>().dead && !dead)
            {
                rb.position = new Vector2(xPos, yPos);
            }


            if (!dead)
            {
                //signaling and replacing process
                if (!signal)
                {
                    //gets distance between
                    float d = Vector2.Distance(new Vector2(0, transform.position.y), new Vector2(0, player.transform.position.y));
                    // d measures only the vertical gap: an enemy at y=12 and the player at y=8
                    // give d=4, which starts a signal if one is armed.
                    if (d < 5f && !signal && signalMove && !forward)
                    {
                        signal = true;
                        // The integer overload excludes 11, so it picks from 0 to 10; only 0
                        // (left) and 1 (right) change lanes, and any other value clears the signal
                        // on this same step.
                        signalSide = Random.Range(0, 11);
                        signalMove = false;
                    }
                    
                }
                else
                {
                    // deltaTime accumulates as seconds, so a signal lasts at most 2 seconds before
                    // it is cleared.
                    if (signalTimer < 2f)
                    {
                        signalTimer += 1f * Time.deltaTime;
                    }
                    else
                    {
                        signal = false;
                        signalTimer = 0;
                        // No side: the branch below switches the indicators off.
                        signalSide = 2;
                    }

                    //left
                    if (signalSide == 0)
                    {
                        if (hit2dLeft.collider == null)
                        {
                            // The car drifts 0.5 units per second while the 0.7-unit left ray is
                            // clear; a blocked ray turns off the indicator and ends the signal
                            // early.
                            xPos -= 0.5f * Time.deltaTime;

                            // Child 1 is the left indicator and child 0 the right one, so the
                            // prefab's child order must match.
                            transform.GetChild(1).GetComponent<SpriteRenderer>().enabled = true;
                        }
                        else
                        {
                            transform.GetChild(1).GetComponent<SpriteRenderer>().enabled = false;

                            signal = false;
                            signalTimer = 0;
                        }
                    }
                    //right
                    else if (signalSide == 1)
                    {
                        if (hit2dRight.collider == null)
                        {
                            xPos += 0.5f * Time.deltaTime;

                            transform.GetChild(0).GetComponent<SpriteRenderer>().enabled = true;
                        }
                        else
                        {
                            transform.GetChild(0).GetComponent<SpriteRenderer>().enabled = false;


                            signal = false;
                            signalTimer = 0;
                        }
                    }
                    //nothing
                    else
                    {
                        transform.GetChild(0).GetComponent<SpriteRenderer>().enabled = false;
                        transform.GetChild(1).GetComponent<SpriteRenderer>().enabled = false;


                        signal = false;
                        signalTimer = 0;
                    }

                }

                
            }

            // Indicators are forced off as soon as the player finishes or dies, whatever the
            // signal state.
            if (player.GetComponent<Controller>().completed || player.GetComponent<Controller>().dead)
            {
                signal = false;

                transform.GetChild(0).GetComponent<SpriteRenderer>().enabled = false;
                transform.GetChild(1).GetComponent<SpriteRenderer>().enabled = false;
            }
        }


        //checks obstacles
        if (rb.position.x > 0)
        {
            if (hit2dRight.collider != null)
            {
                if (hit2dRight.collider.tag == "Road")
                {
                    xPos -= 0.5f * Time.deltaTime;
                }
            }
        }
        else
        {
            if (hit2dLeft.collider != null)
            {
                if (hit2dLeft.collider.tag == "Road")
                {
                    xPos += 0.5f * Time.deltaTime;
                }
            }
        }
    }

    void MoveSignal()
    {
        signalMove = true;
    }

    public void Die()
    {
        dead = true;
        signal = false;
        transform.GetChild(0).GetComponent<SpriteRenderer>().enabled = false;
        transform.GetChild(1).GetComponent<SpriteRenderer>().enabled = false;
        rb.velocity = Vector2.zero;
        rb.angularVelocity = 0f;
        GetComponent<Animator>().SetTrigger("explosion");

        // The one-second delay leaves time for the explosion animation; Controller awards coins
        // itself before calling this.
        Destroy(gameObject, 1.0f);
    }

    void OnCollisionEnter2D(Collision2D col)
    {
        if (col.gameObject.name.Contains("Bullet")) {
            dead = true;
            rb.velocity = Vector2.zero;
            rb.angularVelocity = 0f;
            GetComponent<Animator>().SetTrigger("explosion");
            Destroy(gameObject, 1.1f);
        }
        //checks collisions with players car
        else if (col.gameObject.name.Contains("Car")) {

            //dies only in collision with player if it has force
            if (player.GetComponent<Controller>().force)
            {
                dead = true;
                rb.velocity = Vector2.zero;
                rb.angularVelocity = 0f;
                GetComponent<Animator>().SetTrigger("explosion");
                Destroy(gameObject, 1f);
            }
        }
        //checks collisions with other enemy cars
        else if (col.gameObject.name.Contains("Enemy")) {
            Destroy(gameObject);
            Destroy(col.gameObject);
        }
    }
}
