/*
 * Runs an enemy gunship that exists only while it stays in front of the player. Each physics step
 * it ages its dying timer and fires when a raycast toward the player reaches the player within
 * range. It also turns toward the player and lays a warning line across the player's path. The
 * firing pattern comes from the DamageWall and Tracking flags. Player bullets take health in
 * OnTriggerEnter, and at zero health the ship explodes.
 */
using UnityEngine;

public class EnemyShip : MonoBehaviour
{
    CharacterMovement gamePlayer;
    public float speed;
    public float rayDistance;
    public float modeTimer;

    float step;
    public int mode = 7;
    public Transform spawnPoint;
    public Transform spawnPoint2;
    public Transform rocketPrefab;
    public Transform damagePrefab;
    public int health;
    public GameObject explosion;
    public GameObject warping;
    float timeGun;
    public bool DamageWall;
    public bool Tracking;

    float spawnTimer;
    bool left;

    public ParticleSystem gunBam;
    public ParticleSystem gunBam2;


    public ScoreKeeper score;

    public LineRenderer DangerMarker;

    public Transform deadBot;

    // Use this for initialization
    void Start()
    {

        GameObject playerGO;
        playerGO = GameObject.FindWithTag("Player");
        if (playerGO != null)
        {
            gamePlayer = playerGO.GetComponent<CharacterMovement>();
        }
        if (playerGO == null)
        {
            Debug.Log("Cannot find 'Player' script");
        }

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

    }
    // Update is called once per frame
    void Update()
    {
    }

    void FixedUpdate()
    {
        if (!score.paused)
        {
            // Unlike the bullet test, this measures from the player itself, so the ship is
            // destroyed as soon as it is level with or behind the player's facing.
            Vector3 toTarget = (transform.position - gamePlayer.transform.position).normalized;
            float angCosine = Vector3.Dot(toTarget, gamePlayer.transform.forward);


            if (angCosine > 0)
            {
                // LookAtPlayer uses this as a turn limit of 3 × speed × deltaTime radians per
                // step.
                step = speed * Time.deltaTime;

                if (modeTimer > 0)
                {modeTimer -= Time.deltaTime*50;}
                else
                {	modeTimer = 0;}

                // Destroy waits for the end of the frame, so the rest of this step still runs;
                // mode 8 keeps the ship from firing meanwhile.
                if (health <= 0 && modeTimer == 0)
                {
                    mode = 8;
                    modeTimer = 10;

                    Destroy(gameObject);
                    Instantiate(explosion, transform.position, transform.rotation);
                }

                Vector3 fwd;
                Ray rayGun;
                rayGun = new Ray();
                rayGun.origin = transform.position;
                rayGun.direction = gamePlayer.transform.position - transform.position;
                RaycastHit hitGun;
                float damageRaydistance;
                // Damage-wall ships reach eight times farther, for example 800 units for a
                // rayDistance of 100.
                if (!DamageWall)
                { damageRaydistance = rayDistance; }
                else
                { damageRaydistance = rayDistance*8; }

                // The reload only counts down while the first thing hit is the player, so a
                // blocked line of sight pauses it rather than resetting it.
                if (Physics.Raycast(rayGun, out hitGun, damageRaydistance) && hitGun.collider.tag == "Player" && mode !=8)
                {
                    timeGun -= Time.deltaTime * 50;

                    if (DamageWall)
                    {
                        if (timeGun <= 0)
                        {
                            // Aims 15 units ahead of the player along its forward. Random.Range
                            // with ints excludes the upper bound, so the reload is 23 to 32 ticks.
                            fwd = (hitGun.rigidbody.position + hitGun.transform.forward * 15 - spawnPoint.position).normalized;
                            // Rotates the prefab's own forward onto the aim direction, so the
                            // spawned shot flies along fwd.
                            Quaternion rot = Quaternion.FromToRotation(damagePrefab.forward, fwd);
                            Instantiate(damagePrefab, spawnPoint.position, rot);
                            timeGun = 20 + Random.Range(3, 10);
                            gunBam.enableEmission = true;
                            gunBam.Play();
                        }
                    }
                    else if (Tracking)
                    {
                        if (timeGun <= 0)
                        {
                            // Homing rockets leave both spawn points aimed at the player's current
                            // position; the reload is 95 to 114 ticks.
                            fwd = (hitGun.rigidbody.position - spawnPoint.position).normalized;
                            Quaternion rot = Quaternion.FromToRotation(rocketPrefab.forward, fwd);
                            Instantiate(rocketPrefab, spawnPoint.position, rot);

                            fwd = (hitGun.rigidbody.position - spawnPoint2.position).normalized;
                            rot = Quaternion.FromToRotation(rocketPrefab.forward, fwd);
                            Instantiate(rocketPrefab, spawnPoint2.position, rot);
                            timeGun = 90 + Random.Range(5, 25);
                            gunBam.enableEmission = true;
                            gunBam.Play();
                            gunBam2.enableEmission = true;
                            gunBam2.Play();
                        }
                    }
                    else
                    {

                        if (timeGun <= 0)
                        {
                            // Plain shots lead the player by 10 units; the reload is 35 to 54
                            // ticks.
                            fwd = (hitGun.rigidbody.position + hitGun.transform.forward*10 - spawnPoint.position).normalized;
                            Quaternion rot = Quaternion.FromToRotation(rocketPrefab.forward, fwd);
                            Instantiate(rocketPrefab, spawnPoint.position, rot);
                            timeGun = 30 + Random.Range(5, 25);
                            gunBam.enableEmission = true;
                            gunBam.Play();
                        }
                    }
                }

                LookAtPlayer();
                DangerLineUpdate();
            }
           
            else
            {
                Destroy(gameObject);
            }

       }
    }

    void DangerLineUpdate()
    { // ----------------------------------------------------------- LINE RENDERER UPDATE
        // The line is centred on the ship, 8 units long along the player's right axis and 8 units
        // wide.
        Vector3 Dir = gamePlayer.transform.right.normalized;
        float halfWidth = 4.0f;
        DangerMarker.SetWidth(halfWidth*2, halfWidth*2);
        DangerMarker.SetPosition(0, transform.position + Dir * -halfWidth);
        DangerMarker.SetPosition(1, transform.position + Dir * halfWidth);
    }

    void LookAtPlayer()
    {
        Vector3 targetDir = gamePlayer.transform.position - transform.position;

        Vector3 newDir = Vector3.RotateTowards(transform.forward, targetDir, step * 3, 0.0F);
        transform.rotation = Quaternion.LookRotation(newDir);
    }

    void DeathSpin()
    {
        Vector3 newDir = new Vector3(transform.eulerAngles.x+Random.Range(0f,20f), transform.eulerAngles.y + Random.Range(0f, 20f), transform.eulerAngles.z + Random.Range(0f, 20f));
        transform.rotation = Quaternion.LookRotation(newDir);
        rigidbody.AddForce(transform.TransformDirection(Vector3.forward*speed));
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Bullet")
        {
            // Only player shots hurt the ship, one point each, and the shot is removed here.
            if (other.gameObject.GetComponent<BulletMove>().mPlayer)
            {
                health--;
                Destroy(other.gameObject);
            }
        }
    }
}
