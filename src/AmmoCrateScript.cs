using UnityEngine;

/// <summary>
/// A snow crate in a lane: the player or the pet picks it up for ammo, which lets the next crate
/// spawn and counts toward the onboarding's crate step.
/// </summary>
public class AmmoCrateScript : MonoBehaviour
{
    public int ammoAmount = 25;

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
            // Ammo clamps to 0..MaxAmmo itself.
            GameplayMasterScript.Ammo += ammoAmount;
            GameplayMasterScript.TutorialAmmo++;
            GameplayMasterScript.AmmoCrateAcitve = false;
            Destroy(gameObject);
        }
    }
}
