/*
 * Moves the object back and forth around the position it has when enabled, on each axis
 * separately, by a fixed step per frame rather than per second.
 */
using UnityEngine;

public class ShakeEffect : MonoBehaviour {
    public float horizontalDistance;
    public float verticalDistance;

    public float horizontalSpeed;
    public float verticalSpeed;

    private Transform myTransform;

    private int horizontalDirection;
    private int verticalDirection;

    private float movedVertical;
    private float movedHorizontal;

    void Awake()
    {
        myTransform = transform;
    }

    void OnEnable()
    {
        // Starting each counter at half the distance makes the first leg half as long, so the
        // motion is centred on the enabled position. With distance 1 and speed 0.3, the object
        // moves 0.3, then 0.2, reaches +0.5 and reverses.
        movedVertical = verticalDistance / 2;
        movedHorizontal = horizontalDistance / 2;

        horizontalDirection = 1;
        verticalDirection = 1;
    }
    

    void Update()
    {
        float horizontalMovement = horizontalSpeed;
        float verticalMovement = verticalSpeed;

        movedVertical += verticalSpeed;
        movedHorizontal += horizontalSpeed;

        if (movedVertical > verticalDistance)
        {
            // Trims the step by the overshoot so each leg ends exactly at the distance.
            verticalMovement = verticalSpeed - (movedVertical - verticalDistance);
        }

        if (movedHorizontal > horizontalDistance)
        {
            horizontalMovement = horizontalSpeed - (movedHorizontal - horizontalDistance);
        }

        var positionStep = new Vector3(horizontalDirection * horizontalMovement, verticalDirection * verticalMovement, 0);

        myTransform.position += positionStep;

        // Reversing only after the trimmed step is applied keeps every full leg the same length.
        if (movedVertical >= verticalDistance)
        {
            movedVertical = 0;
            verticalDirection *= -1;
        }
        if (movedHorizontal >= horizontalDistance)
        {
            movedHorizontal = 0;
            horizontalDirection *= -1;
        }
    }
}
