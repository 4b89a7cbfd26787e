/*
 * Moves and rotates an object through a looping list of waypoints, one leg at a time. On enable it
 * waits delayInSeconds, then runs the first leg with its progress starting at startTime. Each leg
 * interpolates from the pose at its start to the waypoint's position and Euler rotation over that
 * waypoint's seconds. It then advances iterator, wrapping to 0, waits a frame and starts the next
 * leg as a new coroutine. The legs share the fields t and iterator, so only one chain may run at a
 * time.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class MoveThings : MonoBehaviour {
    private float t;
    /// <summary>
    /// Index of the waypoint the current leg heads to; it must stay within PunktyRuchu, which must
    /// not be empty.
    /// </summary>
    public int iterator;
    public float delayInSeconds;
    public float startTime;

    public bool onlyRotation;
    public GameObject movedThing;

    public PunktyRuchuClass[] PunktyRuchu;
    void OnEnable()
    {
        // Delay yields before any leg runs, so movedThing below is set before it is first used.
        // Coroutines outlive a disabled behaviour, so the old chain is stopped before a new one.
        StopAllCoroutines();
        StartCoroutine(Delay(delayInSeconds, startTime));

        if (!movedThing)
        {
            movedThing = this.gameObject;
        }
    }
    /// <summary>
    /// Interpolation starts from the pose at the start of the leg, not from the previous waypoint,
    /// so a moved object or a late start still ends exactly on the target.
    /// </summary>
    IEnumerator Ruch()
    {
        Vector3 punktStartowy = movedThing.transform.position;
        Quaternion rotacjaStartowa = movedThing.transform.rotation;

        t = 0.0f;

        while (t <= 1.0f)
        {
            // Example: sekundy 2 at 0.02 s per frame adds 0.01 per frame, about 100 frames. The
            // last step can push t past 1, but Lerp and SmoothStep clamp it, so the final pose is
            // the target itself.
            t += Time.deltaTime / PunktyRuchu[iterator].sekundy;
            if (!onlyRotation)
            {
                if (PunktyRuchu[iterator].SmoothMove)
                {
                    movedThing.transform.position = Vector3.Lerp(punktStartowy, PunktyRuchu[iterator].punkt, Mathf.SmoothStep(0.0f, 1.0f, t));
                }
                else
                {
                    movedThing.transform.position = Vector3.Lerp(punktStartowy, PunktyRuchu[iterator].punkt, t);
                }
                
            }
            if(PunktyRuchu[iterator].SmoothRotate)
            {
                movedThing.transform.rotation = Quaternion.Lerp(rotacjaStartowa, Quaternion.Euler(PunktyRuchu[iterator].rotate), Mathf.SmoothStep(0.0f, 1.0f, t));
            }
            else
            {
                movedThing.transform.rotation = Quaternion.Lerp(rotacjaStartowa, Quaternion.Euler(PunktyRuchu[iterator].rotate), t);
            }
            
            yield return null;

        }

        // After the last waypoint the chain wraps to the first, so the path loops for as long as
        // the chain runs.
        if(iterator == PunktyRuchu.Length-1)
        {
            iterator = 0;
        }
        else
        {
            iterator += 1;
        }
        // Any ordinary yielded value waits one frame, so the next leg starts a frame after this
        // one ends; this coroutine then finishes.
        yield return iterator;
        StartCoroutine(Ruch());

    }
    IEnumerator Ruch(float delay)
    {
        Vector3 punktStartowy = movedThing.transform.position;
        Quaternion rotacjaStartowa = movedThing.transform.rotation;

        // Starts the first leg partway through: startTime 0.5 leaves half of sekundy to run and
        // jumps to the halfway pose at once. A value above 1 skips the leg and moves straight on
        // to the next waypoint.
        t = delay;

        while (t <= 1.0f)
        {
            t += Time.deltaTime / PunktyRuchu[iterator].sekundy;
            if (!onlyRotation)
            {
                if (PunktyRuchu[iterator].SmoothMove)
                {
                    movedThing.transform.position = Vector3.Lerp(punktStartowy, PunktyRuchu[iterator].punkt, Mathf.SmoothStep(0.0f, 1.0f, t));
                }
                else
                {
                    movedThing.transform.position = Vector3.Lerp(punktStartowy, PunktyRuchu[iterator].punkt, t);
                }

            }

            if (PunktyRuchu[iterator].SmoothRotate)
            {
                movedThing.transform.rotation = Quaternion.Lerp(rotacjaStartowa, Quaternion.Euler(PunktyRuchu[iterator].rotate), Mathf.SmoothStep(0.0f, 1.0f, t));
            }
            else
            {
                movedThing.transform.rotation = Quaternion.Lerp(rotacjaStartowa, Quaternion.Euler(PunktyRuchu[iterator].rotate), t);
            }

            yield return null;

        }

        if (iterator == PunktyRuchu.Length - 1)
        {
            iterator = 0;
        }
        else
        {
            iterator += 1;
        }
        yield return iterator;
        StartCoroutine(Ruch());

    }
    /// <summary>
    /// Waits the delay, then hands startTime to the first leg; every later leg starts from zero.
    /// </summary>
    IEnumerator Delay(float delay, float startTime)
    {
        yield return new WaitForSeconds(delay);
        StartCoroutine(Ruch(startTime));
    }
}

/// <summary>
/// One waypoint: target position, target rotation as Euler angles in degrees, and leg duration in
/// seconds.
/// </summary>
[System.Serializable]
public class PunktyRuchuClass
{
    public Vector3 punkt;
    public Vector3 rotate;
    public float sekundy;
    public bool SmoothMove = true;
    public bool SmoothRotate = true;

    /// <summary>
    /// The smoothing flags keep their initial value of true when this constructor is used.
    /// </summary>
    public PunktyRuchuClass(Vector3 pkt, float s, Vector3 rot)
    {
        punkt = pkt;
        sekundy = s;
        rotate = rot;
    }
}
