/*
 * Moves the pet along x beside the player or toward targets chosen by its current behaviour, turns
 * it to face its motion, and handles skin selection. None and Fart follow the player. Catch and
 * Collect chase the lowest duck or the next ammo or coin with the collider on. Shoot fires
 * snowballs at the lowest duck at a fixed interval. A Catch hit on a duck, or the end of a fart
 * effect reported by FartParticleScript, returns the pet to None. The skin index lives in petData
 * and indexes four parallel arrays; SetPetSkin shows the matching mesh, copies breed, name and
 * owner into petData and raises onPetSkinUpdated.
 */
using UnityEngine;
using GameDataEditor;

public class PetScript : MonoBehaviour
{
    public enum PetBehaviors
    {
        None,
        Catch,
        Fart,
        Collect,
        Shoot
    };

    /// <summary>
    /// Distance moved along x since the last frame; the pet turns only when this exceeds
    /// minTurnSpeed, so tiny drift does not swing it.
    /// </summary>
    private float speedDelta;

    private float lastX = -0.71f;
    public float speed = 4.0f;
    public float playerOffset = 0.5f;
    private float minTurnSpeed = 0.01f;
    /// <summary>
    /// The four arrays are parallel and indexed by petData.petSkin, nine entries each; the skin
    /// string also builds the mesh child's name.
    /// </summary>
    private string[] petSkinsList = { "dog", "husky", "pig", "lilly", "church", "ollie", "willow", "elli", "turtle" };
    private string[] petNameList = { "Marley", "Blue", "Mr.Porkinson", "Lilly", "Church", "Ollie", "Willow", "Elli", "Jeremy" };
    private string[] petBreedList = { "Labrador", "Huskey", "Pig", "Beagle", "British", "Tabby", "Tabby", "Poodle", "Turtle" };
    private string[] petOwnerList = { "Alex", "Blockster", "Gamerix", "OctoPilot", "OctoPilot", "OctoPilot", "OctoPilot", "TwinForge", "Emberlyn" };
    /// <summary>
    /// Seconds between snowballs in Shoot mode.
    /// </summary>
    private float shootInterval = 0.2f;

    public GameObject Snowball;
    public GameObject player;
    private GameObject[] activeDucks;
    public PetBehaviors behavior;

    public delegate void petSkinUpdated();
    public static event petSkinUpdated onPetSkinUpdated;

    /// <summary>
    /// When true, Update does nothing, so the pet neither turns nor follows anything.
    /// </summary>
    public bool isMenuDog;

    public GameObject fartPfx;

    public GDEPetData petData;

    private int currentPet;
    private float nextShot = 0.0f;

    public delegate void useAbility1();
    public static event useAbility1 onUseAbility1;

    public void OnEnable()
    {
        FartParticleScript.onEndFart += EndFartBehavior;
        // A fresh GDEPetData is built from the stored key on each enable.
        petData = new GDEPetData(GDEItemKeys.Pet_PetData);
        // SetPetSkin runs again 0.1 s after enable; CancelInvoke in OnDisable drops that call if
        // the pet is disabled first.
        Invoke("InitPetSkinOnEnable", 0.1f);
    }
    public void OnDisable()
    {
        FartParticleScript.onEndFart -= EndFartBehavior;
        CancelInvoke();
    }

    private void InitPetSkinOnEnable()
    {
        SetPetSkin();
        
    }

    void Start()
    {
        currentPet = petData.petSkin;
        behavior = PetBehaviors.None;
        // The collider stays off until Catch or Collect turns it on, so the pet only collides
        // while chasing.
        gameObject.GetComponent<BoxCollider2D>().enabled = false;

        SetPetSkin();

    }

    void Update()
    {

        if (!isMenuDog)
        {
            speedDelta = Mathf.Abs(lastX - transform.position.x);

            // Moving left (x shrinking) eases the yaw toward 40 degrees and moving right toward
            // -40; standing still keeps the current rotation.
            if (lastX >= transform.position.x && speedDelta > minTurnSpeed)
            {
                transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.Euler(0, 40, 0), Time.deltaTime * 5f);
            }
            else if (speedDelta > minTurnSpeed)
            {
                transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.Euler(0, -40, 0), Time.deltaTime * 5f);
            }
            lastX = transform.position.x;


            if (behavior == PetBehaviors.None)
            {
                // Lerp with speed*deltaTime closes that fraction of the gap each frame; at speed 4
                // and 60 fps about 7% per frame.
                transform.position = new Vector3(Mathf.Lerp(transform.position.x, player.transform.position.x + playerOffset, speed * Time.deltaTime), transform.position.y, transform.position.z);
            }
            if (behavior == PetBehaviors.Catch)
            {
                gameObject.GetComponent<BoxCollider2D>().enabled = true;
                activeDucks = GameObject.FindGameObjectsWithTag("Duck");
                // The lowest duck wins; with no ducks the target stays at x 0, and 300 acts as a
                // ceiling so ducks at or above it are ignored.
                float closestDuckX = 0;
                float closestDuckY = 300;
                foreach (GameObject s in activeDucks)
                {
                    if (s.transform.position.y < closestDuckY)
                    {
                        closestDuckY = s.transform.position.y;
                        closestDuckX = s.transform.position.x;
                    }
                }
                transform.position = new Vector3(Mathf.Lerp(transform.position.x, closestDuckX, speed * Time.deltaTime), transform.position.y, transform.position.z);
            }
            if (behavior == PetBehaviors.Collect)
            {
                gameObject.GetComponent<BoxCollider2D>().enabled = true;
                // Ammo takes priority over coins; with neither present, the pet heads back to the
                // player's x.
                GameObject nextStar = GameObject.FindGameObjectWithTag("Ammo");
                float closestStarX = 0;
                if (nextStar != null)
                {
                    closestStarX = nextStar.transform.position.x;

                }
                else
                {
                    GameObject[] activeStars2 = GameObject.FindGameObjectsWithTag("Coin");
                    float closestStarY = 300;
                    foreach (GameObject s in activeStars2)
                    {
                        if (s.transform.position.y < closestStarY)
                        {
                            closestStarY = s.transform.position.y;
                            closestStarX = s.transform.position.x;
                        }
                    }
                    if (activeStars2.Length == 0)
                    {
                        closestStarX = player.transform.position.x;
                    }

                }
                transform.position = new Vector3(Mathf.Lerp(transform.position.x, closestStarX, speed * Time.deltaTime), transform.position.y, transform.position.z);
            }
            if (behavior == PetBehaviors.Fart)
            {

                transform.position = new Vector3(Mathf.Lerp(transform.position.x, player.transform.position.x + playerOffset, speed * Time.deltaTime), transform.position.y, transform.position.z);
            }
            if (behavior == PetBehaviors.Shoot)
            {
                activeDucks = GameObject.FindGameObjectsWithTag("Duck");
                float closestDuckY = 300;
                // With no duck below 300 the aim point stays at (20, 0).
                Vector2 closestDuckPos = new Vector2(20, 0);
                foreach (GameObject s in activeDucks)
                {
                    if (s.transform.position.y < closestDuckY)
                    {
                        closestDuckY = s.transform.position.y;
                        closestDuckPos = s.transform.position;
                    }
                }
                // nextShot advances by shootInterval rather than being reset from Time.time, so
                // after a long frame extra shots fire on the following frames until it catches up;
                // SetBehavior at t=10 gives shots on the first frames after 10, 10.2, 10.4 and so
                // on.
                if (nextShot < Time.time)
                {
                    // The ball spawns 1 unit above the pet and 1.3 toward negative z, with a
                    // random spin about z.
                    GameObject ball = Instantiate(Snowball, new Vector3(transform.position.x, transform.position.y + 1f, transform.position.z - 1.3f), Quaternion.Euler(0f, 0f, Random.Range(0, 360))) as GameObject;
                    // A target at (1,1) from the ball gives 45 degrees and one at (1,-1) gives
                    // -45; the ball then gets an impulse of 14 along that direction.
                    float angle = AngleBetweenVector2(ball.transform.position, closestDuckPos);
                    Vector3 thisVector = Quaternion.AngleAxis(angle, Vector3.forward) * Vector3.right;
                    ball.GetComponent<Rigidbody2D>().AddForce(thisVector * 14f, ForceMode2D.Impulse);
                    nextShot = nextShot + shootInterval;
                }
            }
        }
    }

    public void SetBehavior(PetBehaviors beha)
    {
        behavior = beha;
        if (behavior == PetBehaviors.Fart)
        {
            SpawnFart();
        }
        if (behavior == PetBehaviors.Shoot)
        {
            // Starting the timer at the current time makes the first snowball leave on the next
            // frame.
            nextShot = Time.time;
        }
    }

    public void SpawnFart()
    {
        // The fart effect spawns at a fixed x 0, y -9 rather than at the pet.
        Instantiate(fartPfx, new Vector3(0, -9f, transform.position.z), Quaternion.identity);
    }

    public void EndFartBehavior()
    {
        // Only a pet still farting is reset, so a behaviour set in between is kept.
        if (behavior == PetBehaviors.Fart)
        {
            behavior = PetBehaviors.None;
        }
    }

    public void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.tag == "Duck")
        {
            if (behavior == PetBehaviors.Catch)
            {
                // A Catch ends on the first duck hit: the pet goes back to following, drops its
                // collider, knocks the duck upward and raises onUseAbility1.
                behavior = PetBehaviors.None;
                gameObject.GetComponent<BoxCollider2D>().enabled = false;
                collision.gameObject.GetComponent<Rigidbody2D>().AddForce(new Vector2(0, 20f), ForceMode2D.Impulse);
                if (onUseAbility1 != null)
                {
                    onUseAbility1();
                }
            }
        }
    }


    public void SetPetSkin()
    {
        // Every PetMesh-tagged object in the scene is hidden, not only this pet's; if the chosen
        // skin has no child at the path below, Find returns null and reading .gameObject throws.
        GameObject[] meshes = GameObject.FindGameObjectsWithTag("PetMesh");
        foreach (GameObject mesh in meshes)
        {
            mesh.SetActive(false);
        }

        // Only the mesh named after the current skin is found under this pet's path; every tagged
        // pet mesh is hidden first, so the lookup has to reach inactive children.
        GameObject desiredMesh = transform.Find("PetAnimTransforms/" + petSkinsList[petData.petSkin] + "_GameMesh").gameObject;
        desiredMesh.SetActive(true);

        petData.breed = petBreedList[petData.petSkin];
        petData.name = petNameList[petData.petSkin];
        petData.owner = petOwnerList[petData.petSkin];



        currentPet = petData.petSkin;

        // Saving happens only for unlocked skins, so browsing to a locked skin changes petData in
        // memory without storing it.
        if (petData.unlockedSkins[petData.petSkin])
        {
            GDEDataManager.Save();
        }

        if (onPetSkinUpdated != null)
        {
            onPetSkinUpdated();
        }
    }

    public void NextSkin()
    {
        // Indices wrap: Next from 8 goes to 0 and Previous from 0 goes to 8, with currentPet and
        // petSkin changing together.
        if (currentPet < petSkinsList.Length - 1)
        {
            currentPet = currentPet + 1;
            petData.petSkin = petData.petSkin + 1;

            SetPetSkin();
        }
        else
        {
            currentPet = 0;
            petData.petSkin = 0;

            SetPetSkin();
        }
    }

    public void PreviousSkin()
    {
        if (currentPet > 0)
        {
            currentPet = currentPet - 1;
            petData.petSkin = petData.petSkin - 1;

            SetPetSkin();
        }
        else
        {
            currentPet = petSkinsList.Length - 1;
            petData.petSkin = petSkinsList.Length - 1;

            SetPetSkin();
        }
    }

    private float AngleBetweenVector2(Vector2 vec1, Vector2 vec2)
    {
        Vector2 diference = vec2 - vec1;
        // Vector2.Angle is unsigned (0 to 180), so the sign comes from whether the target lies
        // below the start point.
        float sign = (vec2.y < vec1.y) ? -1.0f : 1.0f;
        return Vector2.Angle(Vector2.right, diference) * sign;
    }


}
