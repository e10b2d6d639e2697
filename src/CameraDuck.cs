/*
 * Moves the main camera in close while this trigger overlaps objects tagged "Obstacle", and moves
 * it back out when the last one leaves. The distance, height and pitch of the CarCameras component
 * on the main camera are stepped toward the target values by three coroutines. Their handles are
 * kept so a new move can stop the old one before starting, which keeps two lerps from fighting
 * over the same value. A counter of overlapping obstacles decides when to restore the normal view.
 */
using UnityEngine;
using System.Collections;

public class CameraDuck : MonoBehaviour 
{
   
    CarCameras cam;

    /// <summary>
    /// Number of obstacle colliders inside the trigger. It never goes below zero.
    /// </summary>
    int obstructors;
    bool canChangeCam = true;

    /// <summary>
    /// Fixed camera targets, set in Start: the normal view and the closer, lower, flatter duck
    /// view.
    /// </summary>
    float duckDistance, duckHeight, duckPitch, normDistance, normHeight, normPitch;

    Coroutine heightLerp, pitchLerp, distanceLerp;

    public void Start ()
    {
        cam = Camera.main.GetComponent<CarCameras>();

        normDistance = 13.33f;
        normHeight = 6.5f;
        normPitch = -4.93f;

        duckDistance = 6.0f;
        duckHeight = 2.5f;
        duckPitch = -1.0f;
        
        StartCoroutine(OnStart());
	}

    IEnumerator OnStart()
    {
        yield return new WaitForSeconds(0.05f);
        StopHeightAndPitchLerp();
        // Lerps start from whatever the camera holds at this moment, after a 0.05 s delay.
        distanceLerp = StartCoroutine(LerpDistance(cam.distance, normDistance));
        heightLerp = StartCoroutine(LerpHeight(cam.height, normHeight));
        pitchLerp = StartCoroutine(LerpPitch(cam.pitchAngle, normPitch));
    }

    /// <summary>
    /// Runs on first enable as well as Start; the later set of starting lerps stops the earlier one.
    /// A duck wait cut short by a deactivation no longer blocks the next duck.
    /// </summary>
    void OnEnable()
    {
        canChangeCam = true;
        StartCoroutine(OnStart());
    }

    /// <summary>
    /// Stops all three lerps, including distance, despite the name.
    /// </summary>
    void StopHeightAndPitchLerp()
    {
        if (heightLerp != null) StopCoroutine(heightLerp);
        if (pitchLerp != null) StopCoroutine(pitchLerp);
        if (distanceLerp != null) StopCoroutine(distanceLerp);
    }

    IEnumerator OnTriggerEnter(Collider c)
    {
        if(c.gameObject.tag == "Obstacle")
        {
            obstructors++;

            // After a duck, canChangeCam blocks another for 1.5 s while the camera is still ducked,
            // though the obstacle count still goes up.
            if(canChangeCam)
            {
                canChangeCam = false;

               
                // On a duck the distance jumps at once, while height and pitch are eased toward
                // the duck values.
                cam.distance = duckDistance;
                StopHeightAndPitchLerp();
                heightLerp = StartCoroutine(LerpHeight(cam.height, duckHeight));
                pitchLerp = StartCoroutine(LerpPitch(cam.pitchAngle, duckPitch));

                yield return new WaitForSeconds(1.5f);
                canChangeCam = true;
            }
        }
    }

    void OnTriggerExit(Collider c)
    {
        if (c.gameObject.tag == "Obstacle")
        {
            if (obstructors > 0)
            {
                obstructors--;
            }

            // The camera is restored only when no obstacles remain. Restoring also clears the
            // cooldown, so a new obstacle can duck again at once.
            if(obstructors < 1)
            {
                canChangeCam = true;
                cam.distance = normDistance;
                StopHeightAndPitchLerp();
                heightLerp = StartCoroutine(LerpHeight(cam.height, normHeight));
                pitchLerp = StartCoroutine(LerpPitch(cam.pitchAngle, normPitch));
            }
        }
    }

    /// <summary>
    /// Moves cam.height from its current value in ten equal steps of |from - to| / 10, one every
    /// 0.025 s. For example, going from 6.5 to 2.5 steps by 0.4 and takes about 0.25 s. When from
    /// equals to, neither loop runs.
    /// </summary>
    public IEnumerator LerpHeight(float from, float to)
    {
        float difference = Mathf.Abs(from - to);
        float step = difference / 10.0f;

        if (to > from)
        {
            // The loop tests the live camera value, not a step count, so it stops once the value
            // reaches or passes the target.
            while (cam.height < to)
            {
                cam.height += step;
                yield return new WaitForSeconds(0.025f);
            }
        }

        if (to < from)
        {
            while (cam.height > to)
            {
                cam.height -= step;
                yield return new WaitForSeconds(0.025f);
            }
        }
    }

    /// <summary>
    /// Same stepping as LerpHeight, applied to cam.distance.
    /// </summary>
    public IEnumerator LerpDistance(float from, float to)
    {
        float difference = Mathf.Abs(from - to);
        float step = difference / 10.0f;

        if (to > from)
        {
            while (cam.distance < to)
            {
                cam.distance += step;
                yield return new WaitForSeconds(0.025f);
            }
        }

        if (to < from)
        {
            while (cam.distance > to)
            {
                cam.distance -= step;
                yield return new WaitForSeconds(0.025f);
            }
        }
    }

    /// <summary>
    /// Same stepping as LerpHeight, applied to cam.pitchAngle.
    /// </summary>
    public IEnumerator LerpPitch(float from, float to)
    {
        float difference = Mathf.Abs(from - to);
        float step = difference / 10.0f;

        if (to > from)
        {
            while (cam.pitchAngle < to)
            {
                cam.pitchAngle += step;
                yield return new WaitForSeconds(0.025f);
            }
        }

        if (to < from)
        {
            while (cam.pitchAngle > to)
            {
                cam.pitchAngle -= step;
                yield return new WaitForSeconds(0.025f);
            }
        }
    }
}
