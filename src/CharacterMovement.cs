/*
 * Flies the player ship each physics step through four phases chosen by flags: a 20-tick intro,
 * normal flight steered by the MouseLook angles, a death sequence, and an outro that ends on the
 * win screen. deathTimer is the one clock shared by the intro, death and outro. Damage arrives
 * through OnTriggerEnter and through the wallCrash flag set by Grinding. Health then drives the
 * shield bar, the dead flag and beingHit, whose 20-tick timer DamageFlash reads. ScoreKeeper
 * supplies pause, checkpoint and score, and receives intro and gameOver.
 */
using UnityEngine;

public class CharacterMovement : MonoBehaviour
{
	public bool outro;
    public bool intro;
	public MouseLook mCamera;

    public float speed = 30;

    public float steerSpeed;

    public float health;
    public float maxHealth;

    public float rayDistance = 1.0f;


    public GameObject explosion;
    public GameObject DeathExplosion;

    float moveX;
    float moveY;

    float speedX;
    float speedY;

    public bool dead;
    public float deathTimer;

    float tickScale;

    public UISlider shieldBar;
	
	public float rollTimer;
    public float maxRollTimer = 30f;

    public Vector3 dashDir;

    public float dashTime;

    Vector3 dashVec;


    float dashCD;

    public UISlider dashBar;

    public ScoreKeeper score;

    public GameObject collect;

	public bool wallCrash;

    public bool beingHit;
    public float beinghitTimer;

    public bool VeryFirst;

    public bool headOn;
    public bool shredded;
    public bool crash;
    public bool bullet;
    public bool rocketDMG;
    public bool instantExplode;

    public GameObject hideBody;

    public GameObject gameOver;
    public GameObject win;
    public GameObject winText;
    public GameObject starOneBlank;
    public GameObject starOne;
    public GameObject starTwoBlank;
    public GameObject starTwo;
    public GameObject starThreeBlank;
    public GameObject starThree;

    void Start()
    {
        GameObject scoreGO;
        scoreGO = GameObject.FindWithTag("SCORE");
        if (scoreGO != null)
        {
            score = scoreGO.GetComponent<ScoreKeeper>();
        }
        if (scoreGO == null)
        {
            Debug.Log("Cannot find 'Player' script");
        }

        // Start sets speed to 30 whatever the Inspector value is, and opens the intro on both this
        // object and the ScoreKeeper.
        speed = 30;
        intro = true;
        score.intro = true;
    }
    // Update is called once per frame
    void Update()
    {


    }

    void FixedUpdate()
    {
        // Crossing z = 4150 switches to the outro; nothing here switches it back.
        if (transform.position.z > 4150)
        {
            outro = true;
        }
        // While VeryFirst is false, a checkpoint of 1 to 3 moves the ship forward once. For
        // example, checkpoint 2 keeps x and y and sets z to 2560. VeryFirst then stops the jump
        // from repeating.
        if (score.checkPointNumber == 1 && !VeryFirst)
        {
            transform.position = new Vector3(transform.position.x, transform.position.y, 1190);
            VeryFirst = true;
        }
        else if (score.checkPointNumber == 2 && !VeryFirst)
        {
            transform.position = new Vector3(transform.position.x, transform.position.y, 2560);
            VeryFirst = true;
        }
        else if (score.checkPointNumber == 3 && !VeryFirst)
        {
            transform.position = new Vector3(66.39426f, 22.20891f, 3458);
            VeryFirst = true;
        }



        if (!score.paused)
        {
            tickScale = Time.deltaTime * 50;

            // This multiplier is applied to every velocity below: (steerSpeed − 1.5 × speed) ×
            // deltaTime. With steerSpeed 100, speed 30 and deltaTime 0.02 it is (100 − 45) × 0.02
            // = 1.1. It goes negative when steerSpeed is under 1.5 × speed.
            float difSpeed = (steerSpeed - speed - speed * 0.5f) * Time.deltaTime;
            shieldBar.sliderValue = health / maxHealth;


            // dead is recomputed from health every step, so setting it elsewhere only lasts while
            // health stays at or below 0.
            if (health <= 0)
            {
                dead = true;
            }
            else
                dead = false;

            if (health > maxHealth)
                health = maxHealth;

            // Below 3 health the ship regains tickScale/200 per step, 0.25 per second, and stops
            // regaining once it reaches 3.
            if (health < 3 && !dead)
                health += tickScale / 200;

            // beingHit is a one-step signal that is turned into a 20-tick timer here. The death
            // sequence keeps re-arming it.
            if (beingHit)
            {
                beinghitTimer = 20;
                beingHit = false;
            }
            if (beinghitTimer > 0)
            { beinghitTimer -= tickScale;}
            else
            {   beinghitTimer = 0; }


            if (!dead && !outro && !intro)
            {
				// Set by Grinding while the ship scrapes level geometry; each signal costs 3
				// health.
				if (wallCrash)
				{
					wallCrash = false;

					beingHit = true;
                    health -= 3;
                    Instantiate(explosion, transform.position, transform.rotation);
				}

                // A rotationX of 30 is neutral. Outside the narrow band around it, speedX ramps by
                // 2 per tick toward ±8 and holds there.
                if (mCamera.rotationX < 29.999f)
                {
                    if (speedX > -8)
                        speedX -= 2f * tickScale;
                    else if (speedX <= -8)
                        speedX = -8;
                    else
                        speedX = -1;
                    moveX = speedX * tickScale;
                }
                else if (mCamera.rotationX > 30.001f)
                {
                    if (speedX < 8)
                        speedX += 2f * tickScale;
                    else if (speedX >= 8)
                        speedX = 8;
                    else
                        speedX = 1;
                    moveX = speedX * tickScale;
                }
                else
                    moveX = 0;



                // For rotationY the neutral value is exactly 0.
                if (mCamera.rotationY < 0)
                {
                    if (speedY > -8)
                        speedY -= 2f * tickScale;
                    else if (speedY <= -8)
                        speedY = -8;
                    else
                        speedY = -1;
                    moveY = speedY * tickScale;
                }
                else if (mCamera.rotationY > 0)
                {
                    if (speedY < 8)
                        speedY += 2f * tickScale;
                    else if (speedY >= 8)
                        speedY = 8;
                    else
                        speedY = 1;
                    moveY = speedY * tickScale;
                }
                else
                    moveY = 0;


                // tickScale enters each axis more than once: x and y are speed × tickScale², z is
                // 20 × tickScale, and the total is multiplied by difSpeed × tickScale again. At
                // tickScale 1, speedX 8 and difSpeed 1.1, the velocity is 8.8 sideways and 22
                // forward.
                Vector3 move_X = Vector3.right * moveX * tickScale;
                Vector3 move_Y = Vector3.up * moveY * tickScale;

                Vector3 move_Z = Vector3.forward * 20 * tickScale;


                Vector3 final = move_X + move_Y + move_Z;

                rigidbody.velocity = final * difSpeed * tickScale;

                // Dashing is only processed while alive and in normal flight.
                DashStuff();
            }
            else if (dead && !outro && !intro)
            {
                deathTimer += tickScale;

                // Without a head-on death, the ship drifts forward at 15 and sparks on steps where
                // the integer part of deathTimer is a multiple of 24 (24, 48, 72, 96 at one tick
                // per step). It blows up at 100 and resets the clock for the final wait.
                if (!instantExplode)
                {
                    beingHit = true;
                    if (deathTimer >= 100)
                    {
                        Instantiate(DeathExplosion, transform.position, transform.rotation);
                        instantExplode = true;
                        deathTimer = 0;
                    }
                    else
                    {
                        Vector3 move_Z = Vector3.forward * 15 * tickScale;
                        rigidbody.velocity = move_Z * difSpeed * tickScale;


                        if ((int)deathTimer % 24 == 0)
                            Instantiate(explosion, transform.position, transform.rotation);
                    }
                }
                else
                {
                    // Once exploded, the ship stops and the game-over screen appears 180 ticks
                    // later. A head-on death from OnTriggerEnter enters this branch directly.
                    rigidbody.velocity = new Vector3(0, 0, 0);

                    if (deathTimer >= 180)
                    {
                        score.gameOver = true;
                        gameOver.SetActive(true);

                    }
                        


                }
            }
            else if (outro && !intro)
			{
				// deathTimer restarts at 0 when the intro ends, so the outro counts from 0.
				// Until 200 it speeds up by 5 each 24 ticks, capped at 50. From 200 to 250 it
				// spawns every 12 ticks; after 270 the win screen shows.
				deathTimer += tickScale;
                if (deathTimer < 200)
                {
					Vector3 move_Z = Vector3.forward * speed * tickScale;
					rigidbody.velocity = move_Z * difSpeed * tickScale;

					// As with the death sparks, this only fires on a step whose integer deathTimer
					// lands on a multiple of 24.
					if ((int)deathTimer % 24 == 0)
					{
						if (speed < 50)
							speed += 5;
						else
							speed = 50;
                        Instantiate(collect, transform.position, transform.rotation);
					}
                }
				else if (deathTimer < 250)
                {
                    if ((int)deathTimer % 12 == 0)
                        Instantiate(collect, transform.position, transform.rotation);
				}
				else if (deathTimer > 270)
				{
					win.SetActive(true);
					// The label shows "Score" on one line and the point total below it.
					winText.GetComponent<UILabel>().text = "Score\n" + score.ScorePoints;
                    
					score.gameOver = true;

                    // All three blanks are shown first, then replaced by filled stars per
                    // threshold. For example, 1,300,000 points fills stars one and two and leaves
                    // the third blank.
                    starOneBlank.SetActive(true);
                    starTwoBlank.SetActive(true);
                    starThreeBlank.SetActive(true);

                    if (score.ScorePoints > 800000)
                    {
                        starOne.SetActive(true);
                        starOneBlank.SetActive(false);
                    }
                    if (score.ScorePoints > 1200000)
                    {
                        starTwo.SetActive(true);
                        starTwoBlank.SetActive(false);
                    }
                    if (score.ScorePoints > 1400000)
                    {
                        starThree.SetActive(true);
                        starThreeBlank.SetActive(false);
                    }

                    // This block repeats every step after 270, and dead is set again each time
                    // because the top of the step recomputes it from health.
                    dead = true;
				}
            }
            else if (intro)
            {
                // The intro drifts at 7.5 until deathTimer passes 20. Zeroing the timer at its end
                // also gives the death sequence a fresh count.
                deathTimer += tickScale;
                Vector3 move_Z = Vector3.forward * 7.5f * tickScale;
                rigidbody.velocity = move_Z * difSpeed * tickScale;

                if (deathTimer > 20)
                {
                    intro = false;
                    score.intro = false;
                    deathTimer = 0;
                }
            }
        }
        else
        {
            // While paused the ship is held still and none of the phase, hit or dash timers
            // advance.
            rigidbody.velocity = new Vector3(0, 0, 0);
        }

    }

    /// <summary>
    /// Runs a dash on the Fire2 button: a roll phase that pushes the ship sideways, then a cooldown
    /// shown on dashBar.
    /// </summary>
    void DashStuff()
    {
		// The fill shows cooldown progress: 0 right after a roll (dashCD = maxRollTimer) and 1
		// when ready.
		dashBar.sliderValue = (maxRollTimer-dashCD)/maxRollTimer;



		// These timers are clamped to exactly 0 so the == 0 checks below can succeed.
		if (dashCD > 0)
		{ dashCD -= tickScale; }
		else
		{	dashCD = 0; }

        if (rollTimer > 0)
        { rollTimer -= tickScale; }
        else
        { rollTimer = 0; }

        if (dashTime > 0)
        { dashTime -= tickScale; }
        else
        { dashTime = 0; }


		if (rollTimer == 0)
		{
			if (dashTime == 0 && dashCD == 0 && Input.GetButton("Fire2"))
			{
                float X;
                // A dash needs the camera away from neutral. A rotationX outside 28 to 32 gives an
                // offset from 30, and a rotationY outside ±2 is taken as is.
                if (mCamera.rotationX < 32 && mCamera.rotationX > 28)
                {
                    X = 0;
                }
                else
                {
                    X = mCamera.rotationX - 30;
                }

                float Y;
                if (mCamera.rotationY < 2 && mCamera.rotationY > -2)
                {
                    Y = 0;
                }
                else
                {
                    Y = mCamera.rotationY;
                }

				// The direction is normalised, so only its angle matters. With the default
				// maxRollTimer of 30, dashTime becomes 10 ticks and the roll 7.5 ticks.
				if (X!=0 || Y!=0)
				{
					dashDir = new Vector3(X, Y, 0);
					dashDir.Normalize();
					dashTime =maxRollTimer/3;
                    rollTimer = maxRollTimer / 4;
				}
			}
		}
        else
        {
            // During the roll, the force along dashDir is speed × tickScale × 40 each step, which
            // is 1200 at speed 30 and tickScale 1. dashCD stays full until the roll ends, so the
            // cooldown only starts afterwards.
            dashVec = new Vector3(dashDir.x, dashDir.y, 0) * speed * tickScale * 40;
            rigidbody.AddForce(dashVec);
            dashCD = maxRollTimer;

            // Releasing Fire2 mid-roll cuts the remaining roll to a third.
            if (Input.GetButtonUp("Fire2"))
                rollTimer /= 3;
        }


    }

    

    void OnTriggerEnter(Collider other)
    {

        // headOn marks hits from HiDamage or Level. These are the only hits that let the check at
        // the end skip the slow death drift.
        if (other.tag == "HiDamage")
        {
            health-=1.5f;

            Instantiate(explosion, transform.position, transform.rotation);
            beingHit = true;

            headOn = true;
        }
        // Touching level geometry is fatal whatever the health.
        if (other.tag == "Level")
        {
            dead = true;
            health = 0;
            Instantiate(explosion, transform.position, transform.rotation);
            headOn = true;
        }

        if (other.tag == "Bullet")
        {
            // Only enemy shots that are not damage walls hurt here, 2 each; rocketDMG or bullet
            // records which kind it was.
            if (!other.gameObject.GetComponent<BulletMove>().mPlayer && !other.gameObject.GetComponent<BulletMove>().DamageWall)
            {
                health -= 2;
                Instantiate(explosion, transform.position, transform.rotation);
                beingHit = true;
                if (other.gameObject.GetComponent<BulletMove>().tracking)
                {
                    rocketDMG = true;
                }
                else
                    bullet = true;
            }
        }

        if (other.tag == "Destructible")
        {
            // Destructible objects cost 1 health on contact.
            health--;
            Instantiate(explosion, transform.position, transform.rotation);
            beingHit = true;
        }

        if (other.tag == "Damager")
        {
            // Damager hits cost 1. shredded is set when the object carries ExplosionRemove, and
            // bullet otherwise.
            if (other.gameObject.GetComponent<ExplosionRemove>()!=null)
            {
                shredded = true;
            }
            else
            {
                bullet = true;
            }
            health--;
            Instantiate(explosion, transform.position, transform.rotation);
            beingHit = true;
        }

        // A fatal head-on hit explodes at once and hides the ship. Deaths from other damage go
        // through the 100-tick drift in FixedUpdate instead.
        if (health <= 0 && headOn)
        {
            instantExplode = true;
            Instantiate(DeathExplosion, transform.position, transform.rotation);
            renderer.enabled = false;
            hideBody.SetActive(false);
        }

    }

}
