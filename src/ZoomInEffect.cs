/*
 * Each time it is enabled, grows the object from startScale toward full size by zoomSpeed per
 * frame, then snaps it to exactly one.
 */
using UnityEngine;

public class ZoomInEffect : MonoBehaviour {
    public float startScale;
    public float zoomSpeed;
    
    private Transform myTransform;
    private Vector3 step;

    private bool targetScaleReached;

    void Awake()
    {
        myTransform = transform;
        // The step is fixed in Awake, so later changes to zoomSpeed have no effect.
        step = new Vector3(zoomSpeed, zoomSpeed, 0);
    }

    void Update()
    {
        if (targetScaleReached)
        {
            return;
        }
        myTransform.localScale += step;
        if (myTransform.localScale.x >= 1 && myTransform.localScale.y >= 1)
        {
            // Snapping removes any overshoot and also sets z to 1. Until now z was held at 0.
            myTransform.localScale = Vector3.one;
            targetScaleReached = true;
        }
    }

    void OnEnable()
    {
        myTransform.localScale = new Vector3(startScale, startScale, 0);
        targetScaleReached = false;
    }
	
}
