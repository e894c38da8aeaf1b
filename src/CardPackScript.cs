using UnityEngine;
using UnityEngine.UI;

public class CardPackScript : MonoBehaviour {
    public LotteryUiScript lotteryScript;
    // Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
    /// <summary>
    /// Asks the linked lottery screen to show its card.
    /// </summary>
    public void RevealCard()
    {
        lotteryScript.ShowCard();
    }

    /// <summary>
    /// Hides only this pack object.
    /// </summary>
    public void HidePack()
    {
        gameObject.SetActive(false);
    }
}
