using UnityEngine;

public class SnowballScript : MonoBehaviour {

	public GameObject snowPfxPrefab;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {

	}

	public void OnCollisionEnter2D(Collision2D collision) {

		// Only the border stops a snowball; any other collision leaves it flying.
		if(collision.gameObject.tag == "BorderCollision")
		{
			//snowball pfx instantiate
			Instantiate(snowPfxPrefab, transform.position, Quaternion.identity);
			Destroy(gameObject);
		}
	}
}
