using UnityEngine;

public class SnowPfxScript : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// Destroys the effect shortly before its particle duration ends, seen by a camera or not.
		Destroy (gameObject, gameObject.GetComponent<ParticleSystem>().duration - 0.1f);
	}
	
	// Update is called once per frame
	void Update () {
	}

	public void OnBecameVisible()
	{
		// Schedules the same destroy as Start once a camera renders the effect.
		Destroy (gameObject, gameObject.GetComponent<ParticleSystem>().duration - 0.1f);
	}

}
