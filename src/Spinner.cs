/*
 * Sets the attached Rigidbody2D spinning at the configured angular velocity every time the object
 * is enabled.
 */
using UnityEngine;

[RequireComponent(typeof(Rigidbody2D))]
public class Spinner : MonoBehaviour {

    public float angularVelocity;

    Rigidbody2D rb;

    void Awake()
    {
        rb = GetComponent<Rigidbody2D>();
    }

    void OnEnable()
    {
        rb.angularVelocity = angularVelocity;
    }
}
