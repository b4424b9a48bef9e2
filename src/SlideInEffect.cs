/*
 * Slides a UI element into its resting anchored position each time it is enabled, starting 600
 * units off to the chosen side and moving at slideSpeed units per second.
 */
using System;
using UnityEngine;

public class SlideInEffect : MonoBehaviour
{
    public FromDirection from;
    public float slideSpeed;
    
    private RectTransform myTransform;
    private Vector3 targetPos;

    private float step;

    public enum FromDirection
    {
        Left,
        Right,
        Top,
        Bottom
    }

    private bool targetPosReached;

    void Awake()
    {
        myTransform = GetComponent<RectTransform>();
    }

    void Update()
    {
        if (targetPosReached)
        {
            return;
        }
        step = slideSpeed * Time.deltaTime;
        // MoveTowards returns the target itself once it is within one step, so the exact equality
        // test below is met.
        myTransform.anchoredPosition = Vector3.MoveTowards(myTransform.anchoredPosition, targetPos, step);

        if (myTransform.anchoredPosition.Equals((Vector2)targetPos))
        {
            targetPosReached = true;
        }
    }

    void OnEnable()
    {
        // The position at enable time becomes the destination. Awake has already run by now, so
        // myTransform is set.
        targetPos = myTransform.anchoredPosition;
        switch (from)
        {
            case FromDirection.Left:
                myTransform.anchoredPosition = new Vector3(targetPos.x - 600, targetPos.y, 0);
                break;
            case FromDirection.Right:
                myTransform.anchoredPosition = new Vector3(targetPos.x + 600, targetPos.y, 0);
                break;
            case FromDirection.Top:
                myTransform.anchoredPosition = new Vector3(targetPos.x, targetPos.y + 600, 0);
                break;
            case FromDirection.Bottom:
                myTransform.anchoredPosition = new Vector3(targetPos.x, targetPos.y - 600, 0);
                break;
        }
        targetPosReached = false;
    }

    void OnDisable()
    {
        // Restoring the destination means that disabling the element mid-slide does not leave the
        // offset spot to be recorded as the next target.
        myTransform.anchoredPosition = targetPos;
    }

}
