using UnityEngine;

public class SnowPfxScript : MonoBehaviour {

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}

	public void OnBecameVisible()
	{
		// Destroys the effect shortly before its particle duration ends; this only starts once
		// some camera renders it.
		Destroy (gameObject, gameObject.GetComponent<ParticleSystem>().duration - 0.1f);
	}

}
