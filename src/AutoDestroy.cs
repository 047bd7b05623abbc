/*
 * Destroys its object delay seconds after Start, first stopping a particle system and waiting half
 * its duration; Reset restarts the countdown.
 */
using UnityEngine;

public class AutoDestroy : MonoBehaviour {

	public float delay;

	void Start () {
		Invoke ("DestroyThis", delay);
	}

	void DestroyThis()
	{
        ParticleSystem ps = GetComponent<ParticleSystem>();
        if(ps)
        {
            ps.Stop();
            Destroy(gameObject, ps.duration * 0.5f);
        }
        else
		    Destroy (gameObject);
	}

	public void Reset()
	{
		CancelInvoke ();
		Invoke ("DestroyThis", delay);
	}
}
