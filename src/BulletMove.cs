/*
 * Moves one bullet, rocket or damage wall per physics step and resolves its trigger hits. Player
 * bullets fly straight and expire after a set time. Enemy shots take one of three behaviours from
 * their flags and are removed once they fall behind the player. Score changes go into the shared
 * ScoreKeeper; the damage the shots deal is applied by CharacterMovement and EnemyShip in their
 * own trigger handlers.
 */
using UnityEngine;

public class BulletMove : MonoBehaviour
{
    float timer;
    public bool mPlayer;
    public bool DamageWall;
    public bool tracking;
    public GameObject explosion;
    public GameObject DamageExplosion;
    public ScoreKeeper score;
    public CharacterMovement player;

    // Use this for initialization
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
		
		// Only enemy shots need the player, for the behind-the-player test and for homing.
		if (!mPlayer)
		{
            GameObject playerGO;
            playerGO = GameObject.FindWithTag("Player");
            if (playerGO != null)
            {
                player = playerGO.GetComponent<CharacterMovement>();
            }
            if (playerGO == null)
            {
                Debug.Log("Cannot find 'Player' script");
            }
		}
    }
    // Update is called once per frame
    void FixedUpdate()
    {
        if (!score.paused)
        {
            // Counts one tick per 1/50 s of game time, so the 175-tick limit below is 3.5 s.
            timer += Time.deltaTime * 50;
            if (mPlayer)
            {
                rigidbody.velocity = transform.forward * 75;
                if (timer > 175)
                    Destroy(gameObject);
            }
            else
            {
                
			// Points from a spot 10 units behind the player to the bullet. A positive dot with the
			// player's forward means the shot is still in front of that spot; otherwise it is
			// destroyed below.
			Vector3 toTarget = (transform.position - (player.transform.position - player.transform.forward * 10)).normalized;
			float angCosine = Vector3.Dot(toTarget, player.transform.forward);

			if (angCosine > 0)
			{
				if (DamageWall)
				{
                    rigidbody.velocity = transform.forward * 25;
                    if (timer > 30)
                    {
                        // Destroy is deferred to the end of the frame, so transform is still
                        // readable for the explosion spawned on the next line.
                        Destroy(gameObject);
                        Instantiate(DamageExplosion, transform.position, transform.rotation);
                    }
				}
				else if (tracking)
				{
					float step = Time.deltaTime;

					Vector3 targetDir = player.transform.position - transform.position;
					// Turns at most 2 × deltaTime radians per step toward the player, so a fast
					// enough ship can outrun the rocket.
					Vector3 newDir = Vector3.RotateTowards(transform.forward, targetDir, step*2, 0.0F);
					transform.rotation = Quaternion.LookRotation(newDir);



					rigidbody.velocity = transform.forward * 40;
                    if (timer > 200)
                        Destroy(gameObject);
				}
				else
				{
                    rigidbody.velocity = transform.forward * 70;
                    if (timer > 200)
                        Destroy(gameObject);
				}
			}
			else
			{
			Destroy(gameObject);
            }
			}
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Level" || other.tag == "HiDamage")
        {
            Destroy(gameObject);
            // The explosion is placed 3 units back along the flight direction.
            Vector3 position = transform.forward * -3 + transform.position;
            Instantiate(explosion, position, transform.rotation);
        }
        if (!mPlayer)
        {
            if (other.tag == "Player")
            {
                Destroy(gameObject);
                Instantiate(explosion, transform.position, transform.rotation);
            }
        }
        else
        {
            if (other.tag == "Destructible")
            {
                Destroy(other.gameObject);
                Destroy(gameObject);
                Instantiate(explosion, transform.position, transform.rotation);
                // Destructibles are worth 100 per hit and enemies 5000. The enemy's health loss
                // and this bullet's removal are handled in EnemyShip.
                score.ScorePoints += 100;
                score.scoreChanged = true;
            }

            if (other.tag == "Enemy")
            {
                Instantiate(explosion, transform.position, transform.rotation);
                score.ScorePoints += 5000;
                score.scoreChanged = true;
            }


        }
    }
}
