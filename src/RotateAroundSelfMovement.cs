/*
 * Rotates the object around its Z axis by speed degrees every frame. On Awake, when
 * randomizeDirection is set and no network client is active, it reverses the direction half the
 * time.
 */
using UnityEngine;

public class RotateAroundSelfMovement : MonoBehaviour {

    public float speed=5f;
    Transform _transform;
    public bool randomizeDirection = false;
	// Use this for initialization
	void Awake () 
    {
        if (!UnityEngine.Networking.NetworkClient.active && randomizeDirection)
        {
            // The int overload excludes 2, so this returns 0 or 1 with equal chance.
            if (UnityEngine.Random.Range(0, 2) == 0)
            {
                speed = -speed;
            }
        }
        _transform = GetComponent<Transform>();
	}
	
	// Update is called once per frame
	void Update () 
    {
        _transform.Rotate(0f, 0f, speed);
	}
}
