using UnityEngine;

/// <summary>
/// A coin dropped by a hit duck: the player or the pet catches it; one that reaches the floor is
/// lost.
/// </summary>
public class CoinScript : MonoBehaviour
{
    public delegate void collectCoin();
    public static event collectCoin onCollectCoin;

    void Start()
    {
    }

    void Update()
    {
    }

    public void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.tag == "Player" || collision.gameObject.tag == "Pet")
        {
            if (onCollectCoin != null)
            {
                onCollectCoin();
            }
            Destroy(gameObject);
        }
        else if (collision.gameObject.tag == "Floor")
        {
            Destroy(gameObject);
        }
    }
}
