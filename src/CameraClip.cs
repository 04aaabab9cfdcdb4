/*
 * Keeps a trigger volume on the camera and tells SpeedFeedback whether it overlaps level geometry
 * and whether that geometry lies straight above.
 */
using UnityEngine;

public class CameraClip : MonoBehaviour
{


    public SpeedFeedback mCamera;
    // Use this for initialization
    void Start()
    {
    }
    // Update is called once per frame
    void Update()
    {
    }

    void FixedUpdate()
    {
        transform.position = mCamera.transform.position;
    }

    void OnTriggerStay(Collider other)
    {
        if (other.tag == "Level")
        {
            Vector3 normalFrom = other.ClosestPointOnBounds(mCamera.transform.position) - mCamera.transform.position;

            mCamera.isClipping = true;

            normalFrom = normalFrom.normalized;


            // Only an exactly upward unit vector counts. If the camera is inside the bounds, the
            // vector is zero, so isTop becomes false.
            if (normalFrom.y == 1)
            {
                mCamera.isTop = true;
            }
            else
            {
                mCamera.isTop = false;
            }
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (other.tag == "Level")
        {
            mCamera.isClipping = false;
        }
    }
}
