/*
 * Follows the player's rigidbody with a trigger that flags a crash on touching level geometry.
 * While the contact lasts, it sets wallCrash on the first step and about every 12 ticks after.
 * CharacterMovement turns each wallCrash into 3 health lost.
 */
using UnityEngine;

public class Grinding : MonoBehaviour
{

    public CharacterMovement mPlayer;
    public float GrindTimer;

    float tickScale;

    // Use this for initialization
    void Start()
    {

    }

    void FixedUpdate()
    {
        tickScale = Time.deltaTime * 50;
        transform.position = mPlayer.rigidbody.position;
    }

    void OnTriggerEnter(Collider other)
    {

        if (other.tag == "Level")
        {
            mPlayer.crash = true;
        }
    }

    void OnTriggerStay(Collider other)
    {



        if (other.tag == "Level")
        {
            if ((int)GrindTimer % 12 == 0)
                mPlayer.wallCrash = true;

            GrindTimer += tickScale;
        }

    }

    void OnTriggerExit(Collider other)
    {
        if (other.tag == "Level")
        {
            GrindTimer = 0;
        }
    }
}
