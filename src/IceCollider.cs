/*
 * Swaps the physics material of objects inside this trigger. Each physics step that a "Tyre" or
 * "Football" collider stays inside, it gets the ice material. On exit, a tyre gets back the
 * material kept on its TyreBehaviour, and a football gets the snow material.
 */
using System;
using UnityEngine;

public class IceCollider : MonoBehaviour
{
    public PhysicsMaterial2D iceRubber;
    public PhysicsMaterial2D icePuck;
    public PhysicsMaterial2D snowPuck;

    private bool debugColorsEnabled = false;

    /// <summary>
    /// This runs on every physics step while the overlap lasts, so the ice material is set again
    /// each step, not only on entry.
    /// </summary>
    void OnTriggerStay2D(Collider2D coll)
    {
        ColliderIsOnIce(coll);
    }

    void OnTriggerExit2D(Collider2D coll)
    {
        if (coll.tag.Equals("Tyre"))
        {
            coll.sharedMaterial = coll.GetComponent<TyreBehaviour>().originalTyreMaterial;

            if (debugColorsEnabled)
            {
                coll.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f); // white
            }
            return;
        }

        if (coll.tag.Equals("Football"))
        {
            // A football leaving the ice is given snowPuck, whatever material it had before it
            // entered.
            coll.sharedMaterial = snowPuck;

            if (debugColorsEnabled)
            {
                coll.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f); // white
            }
        }
    }

    private void ColliderIsOnIce(Collider2D coll)
    {
        if (coll.tag.Equals("Tyre"))
        {
            coll.sharedMaterial = iceRubber;
            if (debugColorsEnabled)
            {
                coll.GetComponent<SpriteRenderer>().color = new Color(0f, 0f, 0f); // black
            }
        }

        if (coll.tag.Equals("Football"))
        {
            coll.sharedMaterial = icePuck;

            if (debugColorsEnabled)
            {
                coll.GetComponent<SpriteRenderer>().color = new Color(0f, 0f, 0f); // black
            }
        }
    }
}
