using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using System.Collections;

/// <summary>
/// Player car driver: keeps its own xPos and speed and moves by MovePosition in FixedUpdate, so
/// lateral position is owned here rather than by physics velocity.
/// </summary>
public class Controller : MonoBehaviour {

    private Rigidbody2D rb;

    //MOVEMENT CONTROL
	public bool dead;
	/// <summary>
	/// True while a hit knockback runs; xPos is steered toward forcePos, input is ignored, and
	/// other collisions are skipped.
	/// </summary>
	public bool force;
    public bool completed;
    public bool shield;
    /// <summary>
    /// When true the car is held between the road edges with a 0.3 margin; when false it can steer
    /// past them.
    /// </summary>
    public bool outoff;
    private int controlID;
    private int calcWidth;
	private int health;
    public int coin;
    public float xPos;
    public float speed;
	public float forcePos;
    public float horizontalSpeed;

    //OBSTACLE IMPACT
    private GameObject collidedObj;

    //LEVEL CHILD OBJS
    private GameObject finishObj;

    //UI TEXTS
    public Text healthText;
    public Text coinText;

    //ENERGY
    public RectTransform energyBar;
    private Vector2 finishPos;
    public AudioClip colSound;
    public AudioClip deadSound;
    public AudioSource aSource;
    public AudioSource aMotorSource;
    public float motorSpeed;
    public float energy;

    private GameObject cRoad;
    public float distLeft;
    public float distRight;
    public float xDistRight;
    public float xDistLeft;

    void Start() {

        //gets rigidbody component
        rb = GetComponent<Rigidbody2D>();
        aMotorSource.enabled = false;

        // Health persists across scenes in PlayerPrefs; a stored value of zero or below is reset
        // to 3 so a new run never starts already dead.
        if (PlayerPrefs.GetInt("health") <= 0) {
            PlayerPrefs.SetInt("health", 3);
            PlayerPrefs.Save();
        }

        //finds UI texts and sets its initial texts
        coinText = GameObject.Find("CoinText").GetComponent<Text>();
        healthText = GameObject.Find("HealthText").GetComponent<Text>();
        health = PlayerPrefs.GetInt("health");


        //initializes starting control values
        xPos = rb.position.x;
        speed = 0f;
        coin = 0;
        forcePos = 0f;
        // Starts dead so nothing moves or drains energy until YouCanStart clears it.
        dead = true;
        rb.velocity = Vector2.zero; 
        rb.angularVelocity = 0f;
        force = false;
        completed = false;
        motorSpeed = 0f;

        controlID = PlayerPrefs.GetInt("control");
        // Touches on the right half of the screen steer right, the left half steer left.
        calcWidth = Screen.width / 2;


        // 117 is both the full energy value and the bar width in UI units, since CalculateEnergy
        // writes energy straight into sizeDelta.x.
        energy = 117;
        //gets energy bar ui element
        energyBar = GameObject.Find("Bar").GetComponent<RectTransform>();

        //gets finish node if is in game level
        if (SceneManager.GetActiveScene().name == "Game") {
            // Only the "Game" scene has a finish object; elsewhere finishPos stays at y 0, and the
            // completion check in Update only acts in "Game".
            finishObj = GameObject.Find("finish");
            finishPos = new Vector2(0f, finishObj.transform.position.y);
        }

        //calculates remaining health
        CalculateHealth();

        //sets speed value of player car by its name
        if (transform.name.Contains("Car1"))
        {
            horizontalSpeed = 1.5f;
        }
        else if (transform.name.Contains("Car2"))
        {
            horizontalSpeed = 1f;
        }
        else if (transform.name.Contains("Car3"))
        {
            horizontalSpeed = 0.6f;
        }

        //sets bool that represents movement if player can go off the lane
        if (PlayerPrefs.GetInt("outOff") == 1)
        {
            outoff = true;
        }
        else
        {
            outoff = false;
        }
    }

    //checks control type
    public void CheckControl() {
        controlID = PlayerPrefs.GetInt("control");
    }

    //player car can start
    public void YouCanStart() {
        dead = false;
        aMotorSource.enabled = true;
    }

    //calculates players health
    private void CalculateHealth() {
        // Must run before the zero check so the text shows "x0" when the car explodes.
        healthText.text = "x" + health;

        //if health is 0, plays explosion animation and disables controls
        if (health == 0) {
            dead = true;
			rb.velocity = Vector2.zero; 
			rb.angularVelocity = 0f;
			force = false;
            completed = false;
            speed = 0f;
            motorSpeed = 0;
            rb.velocity = Vector2.zero;
            rb.angularVelocity = 0f;

            GetComponent<Animator>().SetTrigger("explosion");

            //calls failed
            if (SceneManager.GetActiveScene().name == "Game")
            {
                Camera.main.GetComponent<Game>().Failed();
            }
			else
			{
				Camera.main.GetComponent<Infinite>().Failed();
			}
        }
    }

    void Update() {

        //if player isnt dead
        if (!dead)
        {

            //FINDING CURRENT ROAD TO CALCULATE DISTANCES LEFT AND RIGHT
            if (SceneManager.GetActiveScene().name == "Game")
            {
                // The current road under the car's y supplies the edge positions; when none is
                // found the previous distLeft and distRight stay in use.
                cRoad = Camera.main.GetComponent<LevelSpawn>().currentRoad(rb.position.y);
            }
            else if (SceneManager.GetActiveScene().name == "Infinite")
            {
                cRoad = Camera.main.GetComponent<Infinite>().currentRoad(rb.position.y);
            }
            if (cRoad != null)
            {
                // Assumes the road has at least two EdgeColliders, the first being the left edge
                // and the second the right.
                EdgeCollider2D[] edges = cRoad.GetComponents<EdgeCollider2D>();
                distLeft = edges[0].bounds.center.x;
                distRight = edges[1].bounds.center.x;
            }

            // Only horizontal distance matters, so y is zeroed on both points.
            xDistLeft = Vector2.Distance(new Vector2(rb.position.x, 0), new Vector2(distLeft, 0));
            xDistRight = Vector2.Distance(new Vector2(rb.position.x, 0), new Vector2(distRight, 0));

            //checks if player hit an obstacle
            if (!force)
            {
                //increases speed
                if (speed < 10) {
                    speed += 1.5f * Time.deltaTime;
                    // Motor pitch value chases speed * 11, so at speed 10 it settles near 110.
                    motorSpeed = Mathf.Lerp(motorSpeed, speed * 11, speed * Time.deltaTime);
                }


                //touch controls
                if (controlID == 0)
                {
                    //if mouse button is pressed and player doesnt touch pause or settings or menu, access to mouse position
                    if (Input.GetMouseButton(0))
                    {
                        // Reads touch 0 while gated on the mouse button, so this expects a touch
                        // device where both report the same press.
                        if (!EventSystem.current.IsPointerOverGameObject(Input.GetTouch(0).fingerId))
                        {
                            //checks if click position is at right hand side
                            if (Input.mousePosition.x > calcWidth)
                            {
                                if (outoff)
                                {
                                    // With edge limits on, steering only applies while inside the
                                    // margins; FixedUpdate clamps back any overshoot.
                                    if (xPos >= distLeft + 0.3f && xPos <= distRight - 0.3f)
                                    {
                                        // Lateral step scales with forward speed: Car1 at speed 10
                                        // moves 1.5 * 5 = 7.5 units per second.
                                        xPos += horizontalSpeed * (speed / 2) * Time.deltaTime;
                                    }
                                }
                                else
                                {
                                    xPos += horizontalSpeed * (speed / 2) * Time.deltaTime;
                                }
                            }
                            //if not
                            else
                            {
                                if (outoff)
                                {
                                    if (xPos >= distLeft + 0.3f && xPos <= distRight - 0.3f)
                                    {
                                        xPos -= horizontalSpeed * (speed / 2) * Time.deltaTime;
                                    }
                                }
                                else
                                {
                                    xPos -= horizontalSpeed * (speed / 2) * Time.deltaTime;
                                }
                            }
                        }
                    }
                }
                //tilt control
                else
                {
                    //if device is tilted to the right
                    if (Input.acceleration.x > 0f)
                    {
                        if (outoff)
                        {
                            if (xPos >= distLeft + 0.3f && xPos <= distRight - 0.3f)
                            {
                                // Tilt scales the step by acceleration.x, so a half tilt steers at
                                // half rate.
                                xPos += Input.acceleration.x * horizontalSpeed * (speed / 2) * Time.deltaTime;
                            }
                        }
                        else
                        {
                            xPos += Input.acceleration.x * horizontalSpeed * (speed / 2) * Time.deltaTime;
                        }
                    }
                    //if not
                    else
                    {
                        if (outoff)
                        {
                            if (xPos >= distLeft + 0.3f && xPos <= distRight - 0.3f)
                            {
                                // acceleration.x is zero or negative here, so subtracting its
                                // negation moves xPos left by the tilt amount.
                                xPos -= -Input.acceleration.x * horizontalSpeed * (speed / 2) * Time.deltaTime;
                            }
                        }
                        else
                        {
                            xPos -= -Input.acceleration.x * horizontalSpeed * (speed / 2) * Time.deltaTime;
                        }
                    }
                }
                
            }
            //if player hit an obs
            else
            {
                //if player hit position is greater than player x position, takes it back, when they are equal or player position
                //is greater, stops taking back
                if (xPos > forcePos)
                {
                    // Knockback slides the car back at 2 units per second; the 0.4 offset set on
                    // impact takes 0.2 seconds.
                    xPos -= 2 * Time.deltaTime;

                    //disables taking back motion
                    if (forcePos == xPos || xPos < forcePos) 
                    {
                        force = false;
                        transform.rotation = Quaternion.Euler(0f, 0f, 0f);

                        // Re-enables the road edges turned off at impact; this branch does not
                        // check collidedObj for null or name as the other one does.
                        foreach (EdgeCollider2D edgeCol in collidedObj.GetComponents<EdgeCollider2D>())
                        {
                            edgeCol.enabled = true;
                        }

                    }
                }
                //if player hit position is smaller than player x position, takes it back, when they are equal or player position
                //is less, stops taking back
                else if (xPos < forcePos) 
                {
                    xPos += 2 * Time.deltaTime;

                    //disables taking back motion
                    if (forcePos == xPos || xPos > forcePos)
                    {
                        force = false;
                        transform.rotation = Quaternion.Euler(0f, 0f, 0f);

                        if (collidedObj != null)
                        {
                            // Obstacles had their colliders turned into triggers, not their edges
                            // disabled, so there is nothing to restore for them.
                            if (!collidedObj.name.Contains("Obstacle")) {
                                foreach (EdgeCollider2D edgeCol in collidedObj.GetComponents<EdgeCollider2D>())
                                {
                                    edgeCol.enabled = true;
                                }
                            }
                        }
                        
                    }
                }
            }
            

            //checks if player completed the level
            if (rb.position.y > finishPos.y) {
                // completed makes this fire once, though Update keeps running past the finish
                // line.
                if (!completed) {
                    if (SceneManager.GetActiveScene().name == "Game")
                    {
                        //completed
                        completed = true;

                        //calls completed
                        Camera.main.GetComponent<Game>().Completed();
                    }
                }
            }


            
        }

        
        // Energy drains only while driving; reaching zero or below fails the run even with health
        // left.
        if (!dead && !completed)
        {
            if (energyBar != null)
            {
                if (energy > 0)
                {
                    CalculateEnergy();
                }
                else
                {
                    // Stops the car and the engine sound before reporting failure so it does not
                    // move during the failure screen.
                    dead = true;
                    rb.velocity = Vector2.zero;
                    rb.angularVelocity = 0f;
                    force = false;
                    completed = false;
                    speed = 0f;
                    motorSpeed = 0;
                    rb.velocity = Vector2.zero;
                    rb.angularVelocity = 0f;
                    aMotorSource.enabled = false;

                    //calls failed
                    if (SceneManager.GetActiveScene().name == "Game")
                    {
                        Camera.main.GetComponent<Game>().Failed();
                    }
                    else
                    {
                        Camera.main.GetComponent<Infinite>().Failed();
                    }
                }
            }
        }

    }

    
    //CHECKS FOR PHYSICS RELATED STUFF
	void FixedUpdate() {

        //if player isnt dead
        if (!dead)
        {
                //if player can't go off track
                if (outoff)
                {
                    // Keeps the car 0.3 units inside each road edge.
                    xPos = Mathf.Clamp(xPos, distLeft + 0.3f, distRight - 0.3f);
                }

                //moves player from its current position to new position
                rb.MovePosition(new Vector2(xPos, rb.position.y + speed * Time.deltaTime));
        }
        else
        {
            speed = 0f;
            motorSpeed = 0f;
        }
	}

    void CalculateEnergy()
    {
        // Pickups can push energy above 117; it is capped here on the next drain step.
        if (energy >= 117)
        {
            energy = 117;
        }

        // Drains 3 per second, so a full bar of 117 lasts 39 seconds without pickups.
        energy -= 3 * Time.deltaTime;
        energyBar.sizeDelta = new Vector2(energy, 16f);
    }

    //CHECKS FOR COLLISIONS WITH OTHER OBJECTS
    void OnCollisionEnter2D(Collision2D col) {
        //player can collide if it doesnt have force and hasnt dead or finished
        if (!force && !dead && !completed)
        {
            
            //if we collide with a road
            if (col.gameObject.tag == "Road")
            {
                //if health is not 0
                if (health > 0)
                {
                    //gets collided object
                    collidedObj = col.gameObject;
                    // Road edges are disabled during knockback so the car can slide back without
                    // hitting them again.
                    foreach (EdgeCollider2D edgeCol in collidedObj.GetComponents<EdgeCollider2D>())
                    {
                        edgeCol.enabled = false;
                    }


                    //sets current speed
                    speed = 0f;
                    // Engine pitch drops to a low idle on impact and climbs again as speed
                    // rebuilds.
                    motorSpeed = 10;

                    //sets player velocity
                    rb.velocity = new Vector2(0f, speed);

                    //sets that player has force equals true
                    force = true;

                    //sets new force position and look direction
                    if (col.contacts[0].point.x > xPos)
                    {
                        forcePos = xPos - 0.4f;
                        transform.rotation= Quaternion.Euler(0f, 0f, 315f );
                    }
                    else
                    {
                        forcePos = xPos + 0.4f;
                        transform.rotation = Quaternion.Euler(0f, 0f, 45f );
                    }

                    //decreases health
                    if (!shield)
                    {
                        health--;

                        // Saved at once so the lost life carries into the next scene.
                        PlayerPrefs.SetInt("health", health);
                        PlayerPrefs.Save();

                        //calculates health text
                        if (health == 0)
                        {
                            aMotorSource.mute = true;
                            aSource.PlayOneShot(deadSound);
                        }
                        else
                        {
                            aMotorSource.mute = true;
                            aSource.PlayOneShot(colSound);
                            // Engine returns after 0.7 seconds; on the final life it stays muted.
                            StartCoroutine(EnableMotorSound());
                        }

                        CalculateHealth();
                    }
                    
                }
            }
            //if we hit an obstacle with rigidbody component
            else if (col.gameObject.name.Contains("Obstacle1") || col.gameObject.name.Contains("Obstacle")) {

                //decreases health
                if (!shield)
                {
                    health--;

                    PlayerPrefs.SetInt("health", health);
                    PlayerPrefs.Save();
                }

                //gets collided object
                collidedObj = col.gameObject;

                //sets current speed
                speed = 5f;
                //sets player velocity
                rb.velocity = new Vector2(0f, speed);

                //sets that player has force equals true
                force = true;

                //sets new force position and look direction
                if (col.contacts[0].point.x > xPos)
                {
                    // When the car is within 0.85 of either road edge, there is no knockback
                    // slide; force ends after 0.5 seconds.
                    if (xDistRight > 0.85f && xDistLeft > 0.85f)
                    {
                        forcePos = xPos - 0.4f;
                    }
                    else
                    {
                        forcePos = xPos;
                        StartCoroutine(DisableForce());
                    }
                        
                    transform.rotation = Quaternion.Euler(0f, 0f, 315f );

                }
                else
                {
                    if (xDistRight > 0.85f && xDistLeft > 0.85f)
                    {
                        forcePos = xPos + 0.4f;
                    }
                    else
                    {
                        forcePos = xPos;
                        StartCoroutine(DisableForce());
                    }
                        
                    transform.rotation = Quaternion.Euler(0f, 0f, 45f);
                }

                //if it collides with circle collider (bucket)
                if (col.gameObject.GetComponent<CircleCollider2D>() != null)
                { col.gameObject.GetComponent<CircleCollider2D>().isTrigger = true; }
                //if it collides with polygon collider(construct)
                else if (col.gameObject.GetComponent<PolygonCollider2D>() != null)
                { col.gameObject.GetComponent<PolygonCollider2D>().isTrigger = true; }

                //calculates health text
                if (health == 0)
                {
                    aMotorSource.mute = true;
                    aSource.PlayOneShot(deadSound);
                }
                else
                {
                    aMotorSource.mute = true;
                    aSource.PlayOneShot(colSound);
                    StartCoroutine(EnableMotorSound());
                }

                CalculateHealth();
            }
            //if we hit an enemy car
            else if (col.gameObject.name.Contains("Enemy")) {

                //if player has the force
                if (force || shield)
                {
                    col.gameObject.GetComponent<Enemy>().Die();

                    if (col.gameObject.name.Contains("Enemy1") || col.gameObject.name.Contains("Enemy2"))
                    { IncreaseMoney(3); }
                    else if (col.gameObject.name.Contains("Enemy3"))
                    { IncreaseMoney(5); }
                }
                //if player is on top of car
                else if (transform.position.y >= col.gameObject.transform.position.y)
                {
                    if (col.gameObject.name.Contains("Enemy1") || col.gameObject.name.Contains("Enemy2"))
                    {
                        col.gameObject.GetComponent<Enemy>().Die();
                        IncreaseMoney(3);
                    }
                    else if (col.gameObject.name.Contains("Enemy3"))
                    {
                        col.gameObject.GetComponent<Enemy>().Die();
                        IncreaseMoney(5);
                    }
                }
                else
                {
                    if (!shield)
                    {
                        // Counts unshielded traffic hits in level mode; Infinite keeps no such
                        // count.
                        if (SceneManager.GetActiveScene().name == "Game")
                        {
                            Camera.main.GetComponent<Game>().collideCount++;
                        }
                    }
                    

                    //gets collided object
                    collidedObj = col.gameObject;

                    //sets current speed
                    speed = 0f;
                    motorSpeed = 10;
                    //sets player velocity
                    rb.velocity = new Vector2(0f, speed);


                    //sets that player has force equals true
                    force = true;


                    //sets new force position and look direction
                    if (col.contacts[0].point.x > xPos)
                    {
                        if (xDistRight > 0.85f && xDistLeft > 0.85f)
                        {
                            forcePos = xPos - 0.4f;
                        }
                        else
                        {
                            forcePos = xPos;
                            StartCoroutine(DisableForce());
                        }
                        transform.rotation = Quaternion.Euler(0f, 0f, 315f );

                    }
                    else
                    {
                        if (xDistRight > 0.85f && xDistLeft > 0.85f)
                        {
                            forcePos = xPos + 0.4f;
                        }
                        else
                        {
                            forcePos = xPos;
                            StartCoroutine(DisableForce());
                        }
                        transform.rotation = Quaternion.Euler(0f, 0f, 45f);
                    }

                    //decreases health
                    health--;

                    PlayerPrefs.SetInt("health", health);
                    PlayerPrefs.Save();

                    //calculates health text
                    if (health == 0)
                    {
                        aMotorSource.mute = true;
                        aSource.PlayOneShot(deadSound);
                    }
                    else
                    {
                        aMotorSource.mute = true;
                        aSource.PlayOneShot(colSound);
                        StartCoroutine(EnableMotorSound());
                    }

                    CalculateHealth();
                }
            }
        }
    }
    void OnCollisionStay2D(Collision2D col)
    {
        if (col.gameObject.tag == "Road")
        {
            //if colliding with left side, add little position to player, so it can be look parallel with the edge collider
            if (col.contacts[0].point.x > xPos)
            {
                xPos -= 0.05f;
            }
            //if colliding with right side, add little position to player, so it can be look parallel with the edge collider
            else
            {
                xPos += 0.05f;
            }
        }
    }

    /// <summary>
    /// Ends knockback early when there was no room to slide back.
    /// </summary>
    IEnumerator DisableForce() {
        yield return new WaitForSeconds(0.5f);
        force = false;
        transform.rotation = Quaternion.Euler(0f, 0f, 0f);
    }

    void OnTriggerEnter2D(Collider2D trig)
    {
        Debug.Log(trig.gameObject.name);
        if (trig.gameObject.name.Contains("energyIcon")) {
            // Each pickup adds 70; going over 117 is trimmed on the next drain.
            energy += 70;
            Destroy(trig.gameObject);
        }
    }

    //increases money
    public void IncreaseMoney(int amount)
    {
        coin += amount;

        // The run's coins go to the on-screen count, and the saved total grows at once so coins
        // survive a failed run.
        PlayerPrefs.SetInt("money", PlayerPrefs.GetInt("money") + amount);
        PlayerPrefs.Save();

        coinText.text = coin.ToString();
    }

    IEnumerator EnableMotorSound()
    {
        yield return new WaitForSeconds(0.7f);
        aMotorSource.mute = false;
    }

}
