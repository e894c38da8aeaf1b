/*
 * Moves the player between lanes and throws snowballs in response to the swipe events it
 * subscribes to in OnEnable and drops in OnDisable. It also dresses the 3D model from
 * GameDataScript.playeroutfit. A move tweens the transform one tileOffset along x, keeping
 * tilePosition between 1 and 4. A shot spawns a snowball, aims it at the pointer, lowers the
 * shared GameplayMasterScript.Ammo and raises onShootSnowball. Start must run before any move or
 * shot, because those use the Animator found there.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;


public class Player : MonoBehaviour
{
    public GameObject Snowball;
    public int tilePosition = 0;
    public float tileOffset;
    public float movespeed;
    public float shootspeed;
    public float shootPosY;
    public float shootPosX;
    public float shootPosZ;
    public GameDataEditor.GDEPlayerOutfitData outfit;
    private Animator anim;

    /// <summary>
    /// Trigger names are hashed once here, so SetTrigger calls don't hash strings on every move or
    /// shot.
    /// </summary>
    private int shootHash = Animator.StringToHash("shoot");
    private int leftHash = Animator.StringToHash("left");
    private int rightHash = Animator.StringToHash("right");

    /// <summary>
    /// Shoot does nothing while this is false, even with ammo left and gameplay active.
    /// </summary>
    public bool canShoot = true;

    public delegate void shootSnowball();
    /// <summary>
    /// The event is static, so subscribers hear shots from any Player without holding a reference
    /// to one.
    /// </summary>
    public static event shootSnowball onShootSnowball;

    Tween playerPosTween;

    public void Awake()
    {
        // Awake runs before OnEnable and Start on this object, so the data manager is initialised
        // before anything here reads game data.
        GameDataEditor.GDEDataManager.Init("gde_data");
    }

    void OnEnable()
    {
        swipeDetection.onSwipeRight += MoveRight;
        swipeDetection.onSwipeLeft += MoveLeft;
        swipeDetection.onNoSwipe += Shoot;

        // Start calls setPlayerOutfit without this null check, so playeroutfit must be set by the
        // time Start runs.
        if (GameDataScript.playeroutfit != null)
        {
            setPlayerOutfit();
        }
    }

    void OnDisable()
    {
        swipeDetection.onSwipeRight -= MoveRight;
        swipeDetection.onSwipeLeft -= MoveLeft;
        swipeDetection.onNoSwipe -= Shoot;
    }

    // Use this for initialization
    void Start()
    {
        // The Animator is looked up by a scene-wide path, not under this object, and is only
        // assigned here.
        anim = GameObject.Find("Player3dModel/CharUnity").GetComponent<Animator>();
        setPlayerOutfit();
    }

    // Update is called once per frame
    void Update()
    {
    }

    //Moves player object left by a fixed value
    void MoveLeft()
    {
        // Because of the IsTweening check, swipes that arrive while a move is still playing are
        // dropped instead of queued.
        if (tilePosition > 1 && !transform.IsTweening() && GameDataScript.GameplayActive)
        {
            // Example: with x = 0 and tileOffset = 2, the player slides linearly to x = -2 over
            // movespeed seconds. tilePosition changes at once, not when the slide ends.
            transform.DOMove(new Vector3(transform.position.x - tileOffset, transform.position.y, transform.position.z), movespeed).SetEase(Ease.Linear);
            tilePosition--;
            anim.SetTrigger(leftHash);
        }
    }

    //Moves player object right by a fixed value
    void MoveRight()
    {
        if (tilePosition < 4 && !transform.IsTweening() && GameDataScript.GameplayActive)
        {
            transform.DOComplete();
            transform.DOMove(new Vector3(transform.position.x + tileOffset, transform.position.y, transform.position.z), movespeed).SetEase(Ease.Linear);
            tilePosition++;
            anim.SetTrigger(rightHash);
        }
    }

    void Shoot()
    {
        if ((GameplayMasterScript.Ammo > 0) && GameDataScript.GameplayActive && canShoot)
        {
            // The snowball appears at the player's position plus the shootPos offsets, with a
            // random spin about z.
            GameObject snowballInstance;

            //	instantiate snowball
            snowballInstance = Instantiate(Snowball, new Vector3(transform.position.x + shootPosX, transform.position.y + shootPosY, transform.position.z + shootPosZ), Quaternion.Euler(0, 0, Random.Range(0, 360))) as GameObject;

            // The pointer position is turned into world space so the throw aims from the snowball
            // toward where the player touched.
            float angle = AngleBetweenVector2(snowballInstance.transform.position, Camera.main.ScreenToWorldPoint(Input.mousePosition));

            // Rotating the unit x axis by the angle about z gives the throw direction. For
            // example, an angle of 90 gives (0, 1, 0), straight up.
            Vector3 endVector = Quaternion.AngleAxis(angle, Vector3.forward) * Vector3.right;

            // The prefab must carry a Rigidbody2D. The throw is one impulse of size shootspeed
            // along the aimed direction.
            snowballInstance.GetComponent<Rigidbody2D>().AddForce(endVector * shootspeed, ForceMode2D.Impulse);

            GameplayMasterScript.Ammo -= 1;

            // The shoot animation is skipped while a move tween runs, so it doesn't cut off the
            // left or right animation.
            if (!transform.IsTweening())
            {
                anim.SetTrigger(shootHash);
            }

            // With no subscribers the event is null, so this check keeps the call from throwing.
            if (onShootSnowball != null)
            {
                onShootSnowball();
            }
        }
    }

    /// <summary>
    /// Vector2.Angle only returns 0 to 180 degrees, so the sign from comparing y values widens the
    /// range to -180 to 180. Example: from (0,0) to (1,-1) gives 45 with sign -1, so -45.
    /// </summary>
    private float AngleBetweenVector2(Vector2 vec1, Vector2 vec2)
    {
        Vector2 diference = vec2 - vec1;
        float sign = (vec2.y < vec1.y) ? -1.0f : 1.0f;
        return Vector2.Angle(Vector2.right, diference) * sign;
    }

    /// <summary>
    /// Head and hat meshes are swapped by name suffix. Body parts only get new textures: belly,
    /// arms and hands use the body value, and legs and feet use the pants value. Example: head 3
    /// activates C_Head_3 and loads Textures/CharTex3/Head.
    /// </summary>
    public void setPlayerOutfit()
    {

        //Deactivate ALL of the mesh heads in the scene
        GameObject[] allHeads;
        // FindGameObjectsWithTag only returns active objects, and Transform.Find below also
        // reaches inactive children, so a hidden head can still be found and re-enabled.
        allHeads = GameObject.FindGameObjectsWithTag("HeadMesh");
        foreach (GameObject head in allHeads)
        {
            head.SetActive(false);
        }
        //Find the gameObject which contains the head information defined in gameDataScript
        Transform trans_head = this.gameObject.transform.Find("Player3dModel/CharUnity/Hip/BoneBody/BoneHead/C_Head_" + GameDataScript.playeroutfit.head);
        //Enable that head so that it can be seen
        GameObject go_head = trans_head.gameObject;
        // If no child matches the outfit name, Transform.Find returns null and the .gameObject
        // access above throws before this line.
        go_head.SetActive(true);
        Renderer rend_head = go_head.GetComponent<Renderer>();
        //Set to loaded texture
        rend_head.material.mainTexture = Resources.Load("Textures/CharTex" + GameDataScript.playeroutfit.head + "/" + "Head") as Texture;

        //Deactivate ALL of the mesh hats in the scene
        GameObject[] allHats;
        allHats = GameObject.FindGameObjectsWithTag("HatMesh");
        foreach (GameObject hat in allHats)
        {
            hat.SetActive(false);
        }
        //Find the gameObject which contains the hat information defined in gameDataScript
        Transform trans_hat = this.gameObject.transform.Find("Player3dModel/CharUnity/Hip/BoneBody/BoneHead/BoneHeadAttach/C_Hat_" + GameDataScript.playeroutfit.hat);
        //Enable that hat so that it can be seen
        GameObject go_hat = trans_hat.gameObject;
        go_hat.SetActive(true);


        // The belly mesh is never swapped, only its texture, taken from the body entry.
        Transform trans_belly = this.gameObject.transform.Find("Player3dModel/CharUnity/Hip/BoneBody/C_Belly");
        GameObject go_bellyMesh = trans_belly.gameObject;
        Renderer rend_belly = go_bellyMesh.GetComponent<Renderer>();
        rend_belly.material.mainTexture = Resources.Load("Textures/CharTex" + GameDataScript.playeroutfit.body + "/" + "Belly") as Texture;

        Transform trans_arm_R = this.gameObject.transform.Find("Player3dModel/CharUnity/Hip/BoneBody/BoneClavicleRight/BoneArmRight/C_Arm_R");
        GameObject go_arm_Rmesh = trans_arm_R.gameObject;
        Renderer rend_arm_R = go_arm_Rmesh.GetComponent<Renderer>();
        rend_arm_R.material.mainTexture = Resources.Load("Textures/CharTex" + GameDataScript.playeroutfit.body + "/" + "Arm") as Texture;

        Transform trans_arm_L = this.gameObject.transform.Find("Player3dModel/CharUnity/Hip/BoneBody/BoneClavicleLeft/BoneArmLeft/C_Arm_L");
        GameObject go_arm_Lmesh = trans_arm_L.gameObject;
        Renderer rend_arm_L = go_arm_Lmesh.GetComponent<Renderer>();
        rend_arm_L.material.mainTexture = Resources.Load("Textures/CharTex" + GameDataScript.playeroutfit.body + "/" + "Arm") as Texture;

        Transform trans_hand_R = this.gameObject.transform.Find("Player3dModel/CharUnity/Hip/BoneBody/BoneClavicleRight/BoneArmRight/BoneHandRight/C_Hand_R");
        GameObject go_hand_Rmesh = trans_hand_R.gameObject;
        Renderer rend_hand_R = go_hand_Rmesh.GetComponent<Renderer>();
        rend_hand_R.material.mainTexture = Resources.Load("Textures/CharTex" + GameDataScript.playeroutfit.body + "/" + "Hand") as Texture;

        Transform trans_hand_L = this.gameObject.transform.Find("Player3dModel/CharUnity/Hip/BoneBody/BoneClavicleLeft/BoneArmLeft/BoneHandLeft/C_Hand_L");
        GameObject go_hand_Lmesh = trans_hand_L.gameObject;
        Renderer rend_hand_L = go_hand_Lmesh.GetComponent<Renderer>();
        rend_hand_L.material.mainTexture = Resources.Load("Textures/CharTex" + GameDataScript.playeroutfit.body + "/" + "Hand") as Texture;


        // Leg and foot textures come from the pants entry, one shared texture for each side.
        Transform trans_leg_R = this.gameObject.transform.Find("Player3dModel/CharUnity/Hip/BoneLegRight/C_Leg_R");
        GameObject go_leg_Rmesh = trans_leg_R.gameObject;
        Renderer rend_leg_R = go_leg_Rmesh.GetComponent<Renderer>();
        rend_leg_R.material.mainTexture = Resources.Load("Textures/CharTex" + GameDataScript.playeroutfit.pants + "/" + "Leg") as Texture;

        Transform trans_leg_L = this.gameObject.transform.Find("Player3dModel/CharUnity/Hip/BoneLegLeft/C_Leg_L");
        GameObject go_leg_Lmesh = trans_leg_L.gameObject;
        Renderer rend_leg_L = go_leg_Lmesh.GetComponent<Renderer>();
        rend_leg_L.material.mainTexture = Resources.Load("Textures/CharTex" + GameDataScript.playeroutfit.pants + "/" + "Leg") as Texture;

        Transform trans_foot_R = this.gameObject.transform.Find("Player3dModel/CharUnity/Hip/BoneLegRight/BoneFootRight/C_Foot_R");
        GameObject go_foot_Rmesh = trans_foot_R.gameObject;
        Renderer rend_foot_R = go_foot_Rmesh.GetComponent<Renderer>();
        rend_foot_R.material.mainTexture = Resources.Load("Textures/CharTex" + GameDataScript.playeroutfit.pants + "/" + "Foot") as Texture;

        Transform trans_foot_L = this.gameObject.transform.Find("Player3dModel/CharUnity/Hip/BoneLegLeft/BoneFootLeft/C_Foot_L");
        GameObject go_foot_Lmesh = trans_foot_L.gameObject;
        Renderer rend_foot_L = go_foot_Lmesh.GetComponent<Renderer>();
        rend_foot_L.material.mainTexture = Resources.Load("Textures/CharTex" + GameDataScript.playeroutfit.pants + "/" + "Foot") as Texture;
    }
}
