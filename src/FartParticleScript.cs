using UnityEngine;

/// <summary>
/// The pet's fart cloud: lifts every duck that comes into it until its particle system's duration
/// is over, then ends the pet's fart behaviour and removes itself.
/// </summary>
public class FartParticleScript : MonoBehaviour
{
    public delegate void endFart();
    public static event endFart onEndFart;

    /// <summary>
    /// A duck that comes into the cloud is sent about liftHeight units up, whatever its gravity
    /// scale.
    /// </summary>
    public float liftHeight = 6f;

    void Start()
    {
        Invoke("EndFart", GetComponent<ParticleSystem>().duration);
    }

    void Update()
    {
    }

    public void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.tag == "Duck")
        {
            Rigidbody2D duckBody = collision.gameObject.GetComponent<Rigidbody2D>();
            float upSpeed = Mathf.Sqrt(2f * 9.81f * duckBody.gravityScale * liftHeight);
            duckBody.AddForce(new Vector2(0, (upSpeed - duckBody.velocity.y) * duckBody.mass), ForceMode2D.Impulse);
        }
    }

    void EndFart()
    {
        if (onEndFart != null)
        {
            onEndFart();
        }
        Destroy(gameObject);
    }
}
