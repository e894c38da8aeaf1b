using UnityEngine;

/// <summary>
/// Menu decoration that respawns at the top once it falls below y = -12.
/// </summary>
public class MenuDuckScript : MonoBehaviour {

	public MenuDuckScript()
	{
	}

	// Use this for initialization
	void Start () {
        setPos();
	}
	
	// Update is called once per frame
	void Update () {
        if(transform.position.y < -12f)
        {
            setPos();
        }
	}

    void setPos()
    {
        // Integer Range(-5, 5) gives whole x positions -5 to 4.
        transform.position = new Vector3(Random.Range(-5, 5), 10, transform.position.z);
    }
}
