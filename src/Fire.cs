/*
 * Puts out a fire sprite when a collider on the Water layer enters its trigger: the particles are
 * cleared, emission stops, and the sprite changes to the extinguished image.
 */
using UnityEngine;

public class Fire : MonoBehaviour
{
    public Sprite distinquished;
    public ParticleSystem fireParticleSystem;


    int _waterLayer;

	// Use this for initialization
	void Start ()
	{
	    _waterLayer = LayerMask.NameToLayer("Water");
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.layer == _waterLayer)
        {
            fireParticleSystem.Clear();
            fireParticleSystem.enableEmission = false;
            GetComponent<SpriteRenderer>().sprite = distinquished;
        }
    }
}
