/*
 * Pulse starts a coroutine that changes localScale by half of (max - min) each frame, turning
 * around once it passes a bound. With max 1.5 and min 1 the step is 0.25, so scale goes 1, 1.25,
 * 1.5, 1.75, then back down to 0.75 before growing again.
 */
using UnityEngine;
using System.Collections;

public class PulseButton : MonoBehaviour {

    bool pulse;
    public float max=1.5f;
    public float min=1f;
    float stepSize=1f;
    Vector3 stepVector= Vector3.one;
    bool grow=true;
    Vector3 scale=Vector3.one;
    public void Pulse()
    {
        pulse = true;
        stepSize = (max-min)/2;
        stepVector = Vector3.one * stepSize;
        // Stops any earlier loop so that repeated Pulse calls do not stack. Scale and direction
        // carry over from the previous run.
        StopAllCoroutines();
        StartCoroutine(Pulsate());
	}

    public void OnDisable()
    {
        // The flag ends the loop on its next pass.
        pulse = false;
    }
	
	IEnumerator Pulsate () {
        while (pulse)
        {
            if(grow)
            {
                scale += stepVector;
                if (scale.x > max)
                {
                    grow = false;
                }
            }
            else
            {
                scale -= stepVector;
                if (scale.x < min)
                {
                    grow = true;
                }
            }
            gameObject.transform.localScale = scale;
            yield return null;
        }
    }
}
