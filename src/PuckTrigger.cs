/*
 * Sits on a child trigger of a puck and chooses the animation frame from contacts. While a
 * Football overlaps, the lower of this trigger and otherSide decides the frame, and the lower
 * trigger also draws the puck above the ball. Ground contact sets this trigger's own frame only
 * while the parent's counter is zero.
 */
using UnityEngine;

public class PuckTrigger : MonoBehaviour {

    public int frameToShow;
    public SimpleFrameAnimation anim;
    public GameObject otherSide;


    void OnTriggerStay2D(Collider2D coll)
    {
        if (coll.tag.Equals("Football"))
        {
            if (transform.position.y < otherSide.transform.position.y)
            {
                anim.ChangeFrameTo(frameToShow);
                // One above the ball's sorting order, so the puck renders in front of it.
                transform.parent.GetComponent<SpriteRenderer>().sortingOrder = coll.gameObject.GetComponent<SpriteRenderer>().sortingOrder + 1;
            }
            else
            {
                anim.ChangeFrameTo(otherSide.GetComponent<PuckTrigger>().frameToShow);
            }
            // This runs on every physics step of overlap, so the value counts steps rather than
            // pucks; any nonzero value means the ball is in contact.
            transform.parent.GetComponent<PuckAnimation>().pucksTouching++;
        }
        else if (coll.tag.Equals("Ground"))
        {
            if (transform.parent.GetComponent<PuckAnimation>().pucksTouching == 0)
            {
                anim.ChangeFrameTo(frameToShow);
            }
        }
    }

    void OnTriggerExit2D(Collider2D coll)
    {
        if (coll.tag.Equals("Football"))
        {
            // Leaving the ball resets the shared counter, which lets Ground contact set the frame
            // again.
            transform.parent.GetComponent<PuckAnimation>().pucksTouching = 0;
        }
    }
}
