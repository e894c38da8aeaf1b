/*
 * Keeps at most one of four ability components active. Each time the component is enabled, it
 * clears every ability's active flag. setAbility then picks one by name, marks it active, and
 * clears the other three. Only entries 1 and 3 also get deactivateAbility when they are switched
 * off.
 */
using UnityEngine;

public class AbilityManagerScript : MonoBehaviour
{
    /// <summary>
    /// Needs at least four entries, since indexes 0 to 3 are read directly. setAbility ties them in
    /// order to Catch, Collect, Fart and Shoot.
    /// </summary>
    public AbilityScript[] AbilityScripts;
	// Use this for initialization
	void Start() {
	
	}
	
	// Update is called once per frame
	void Update() {
	
	}

    /// <summary>
    /// Unity calls this whenever the component becomes enabled. That runs before any setAbility
    /// call, so no ability starts active.
    /// </summary>
    public void OnEnable()
    {
        AbilityScripts[0].isActive = false;
        AbilityScripts[1].isActive = false;
        AbilityScripts[1].deactivateAbility();
        AbilityScripts[2].isActive = false;
        AbilityScripts[3].isActive = false;
        AbilityScripts[3].deactivateAbility();
    }

    public void setAbility(string type)
    {
        // Matching is exact and case-sensitive. Any other string, or null, reaches default and
        // leaves every ability unchanged.
        switch (type)
        {
            case "Catch":
                AbilityScripts[0].setAsActiveAbility();
                AbilityScripts[1].isActive = false;
                AbilityScripts[1].deactivateAbility();
                AbilityScripts[2].isActive = false;
                AbilityScripts[3].isActive = false;
                AbilityScripts[3].deactivateAbility();
                break;

            case "Collect":
                AbilityScripts[0].isActive = false;
                AbilityScripts[1].setAsActiveAbility();
                AbilityScripts[2].isActive = false;
                AbilityScripts[3].isActive = false;
                AbilityScripts[3].deactivateAbility();
                break;

            case "Fart":
                AbilityScripts[0].isActive = false;
                AbilityScripts[1].isActive = false;
                AbilityScripts[1].deactivateAbility();
                AbilityScripts[2].setAsActiveAbility();
                AbilityScripts[3].isActive = false;
                AbilityScripts[3].deactivateAbility();
                break;

            case "Shoot":
                AbilityScripts[0].isActive = false;
                AbilityScripts[1].isActive = false;
                AbilityScripts[1].deactivateAbility();
                AbilityScripts[2].isActive = false;
                AbilityScripts[3].setAsActiveAbility();
                break;

            default:
               break;

        }
    }
}
