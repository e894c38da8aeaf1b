using UnityEngine;
using TMPro;

/// <summary>
/// A falling duck of the round: a snowball knocks it up and scores by where it strikes, dropping a
/// coin and a floating score label; touching the floor ends the round.
/// </summary>
public class DuckScript : MonoBehaviour
{
    public delegate void duckHit(int hitzone);
    public static event duckHit onDuckHit;
    public delegate void hitFloor();
    public static event hitFloor onHitFloor;

    /// <summary>
    /// Ducks placed in the scene get a sideways push at Start; GameplayMasterScript.SpawnDuck
    /// clears it, so spawned ducks drop straight down.
    /// </summary>
    public bool applyInitForce = true;
    public float initForce = 1.5f;

    /// <summary>
    /// A hit sends the duck about hitHeight units up, whatever its gravity scale, and sideways at
    /// sideSpeed per unit the strike lands off its centre, so a ball from the left sends it right.
    /// </summary>
    public float hitHeight = 5f;
    public float sideSpeed = 1.5f;

    /// <summary>
    /// Half the width the duck keeps to: past it, its sideways motion turns back toward the
    /// middle, so it always comes down on the floor.
    /// </summary>
    public float sideLimit = 5f;

    public GameObject coinPrefab;
    public GameObject scoreTextPrefab;

    private Rigidbody2D rb;

    void Start()
    {
        rb = GetComponent<Rigidbody2D>();

        if (applyInitForce)
        {
            rb.AddForce(new Vector2(Random.Range(-initForce, initForce), 0), ForceMode2D.Impulse);
        }
    }

    void Update()
    {
        if ((transform.position.x > sideLimit && rb.velocity.x > 0) || (transform.position.x < -sideLimit && rb.velocity.x < 0))
        {
            rb.velocity = new Vector2(-rb.velocity.x, rb.velocity.y);
        }
    }

    public void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.tag == "Snowball")
        {
            Vector3 ballPos = collision.gameObject.transform.position;

            // Above the centre is the head (2 points), below it the body (1 point).
            int hitzone = (ballPos.y > transform.position.y) ? 2 : 1;

            if (onDuckHit != null)
            {
                onDuckHit(hitzone);
            }

            float upSpeed = Mathf.Sqrt(2f * 9.81f * rb.gravityScale * hitHeight);
            rb.velocity = new Vector2(rb.velocity.x + (transform.position.x - ballPos.x) * sideSpeed, upSpeed);

            Instantiate(coinPrefab, transform.position, Quaternion.identity);

            GameObject label = Instantiate(scoreTextPrefab, transform.position, Quaternion.identity) as GameObject;
            TextMeshPro labelText = label.GetComponentInChildren<TextMeshPro>();
            if (labelText != null)
            {
                labelText.text = "+" + hitzone;
            }

            Destroy(collision.gameObject);
        }

        if (collision.gameObject.tag == "Floor")
        {
            if (onHitFloor != null)
            {
                onHitFloor();
            }
        }
    }
}
