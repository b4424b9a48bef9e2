/*
 * Keeps the puck's frame animation paused except while its Rigidbody2D moves faster than 350 units
 * per second, checked every physics step. The public pucksTouching counter is written by
 * PuckTrigger.
 */
using UnityEngine;

public class PuckAnimation : MonoBehaviour {

    public SimpleFrameAnimation anim;
    public int pucksTouching;
    bool onGround;

    void Start()
    {
        anim.Pause();
    }

    void FixedUpdate()
    {
        if (transform.GetComponent<Rigidbody2D>().velocity.magnitude > 350)
        {
            anim.UnPause();
        }
        else
        {
            anim.Pause();
        }
    }

}
