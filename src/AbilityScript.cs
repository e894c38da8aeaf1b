using UnityEngine;
using UnityEngine.UI;
using GameDataEditor;

/// <summary>
/// One of the pet's abilities in a round (AbilityManagerScript keeps them in the order Catch,
/// Collect, Fart, Shoot): it charges over its item's reloadTime while play runs, and once unlocked
/// and charged puts the pet on its behaviour.
/// </summary>
public class AbilityScript : MonoBehaviour
{
    public bool isActive;

    public PetScript pet;
    public PetScript.PetBehaviors behavior;

    /// <summary>
    /// The ability's item key, one of the GDEItemKeys.Ability_* values.
    /// </summary>
    public string abilityKey;

    public TutorialStageScript tutScript;

    private float charge = 0f;
    private float reloadTime = 1f;
    private bool unlocked = false;

    public void OnEnable()
    {
        // Read on each round's start, since pet upgrades in the menu change the reload time.
        GDEAbilityData abilityData = new GDEAbilityData(abilityKey);
        reloadTime = abilityData.reloadTime;
        unlocked = abilityData.isUnlocked;
        charge = 0f;
    }

    void Start()
    {
    }

    void Update()
    {
        if (GameDataScript.GameplayActive && charge < reloadTime)
        {
            charge = Mathf.Min(charge + Time.deltaTime, reloadTime);
        }

        // The button takes a tap only when the ability can run, so the manager doesn't turn the
        // others off for nothing; the first ready ability shows the charged tip once.
        bool ready = unlocked && charge >= reloadTime;
        GetComponent<Button>().interactable = ready;
        if (ready && !GameDataScript.tutorialData.tuts[22].done)
        {
            tutScript.createTutorial(22, false);
            GameDataScript.tutorialData.tuts[22].done = true;
            GDEDataManager.Save();
        }

        // The pet leaves the behaviour by itself after a catch or when the fart cloud ends.
        if (isActive && pet.behavior != behavior)
        {
            isActive = false;
        }
    }

    public void setAsActiveAbility()
    {
        GDEAbilityData abilityData = new GDEAbilityData(abilityKey);
        reloadTime = abilityData.reloadTime;

        if (!abilityData.isUnlocked || charge < reloadTime)
        {
            return;
        }

        isActive = true;
        pet.SetBehavior(behavior);
        charge = 0f;
    }

    public void deactivateAbility()
    {
        isActive = false;
        if (pet.behavior == behavior)
        {
            pet.SetBehavior(PetScript.PetBehaviors.None);
        }
    }
}
