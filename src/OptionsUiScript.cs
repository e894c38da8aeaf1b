/*
 * Keeps the music and sound toggles on the options screen in step with gameData.musicOn and sfxOn.
 * Each press writes the flag, tells AudioSfxScript to mute or unmute, then redraws the buttons,
 * which also saves the data. The restore-purchases button is hidden on Android and shown
 * elsewhere.
 */
using UnityEngine;

public class OptionsUiScript : MonoBehaviour
{
    public GameObject MusicOnBtnGo;
    public GameObject MusicOffBtnGo;
    public GameObject SoundOnBtnGo;
    public GameObject SoundOffBtnGo;
    public GameObject RestoreBtnGo;


    public AudioSfxScript audioScript;
    public GameObject Overlay;

    public void OnEnable()
    {
        // Before gameData exists the buttons are left alone; Start sets them up instead.
        if (GameDataScript.gameData != null)
        {
            // setup buttons
            SetAudioButtons();
        }
    }

    // Use this for initialization
    void Start()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            RestoreBtnGo.SetActive(false);
        }
        else
        {
            RestoreBtnGo.SetActive(true);
        }

        // setup buttons
        SetAudioButtons();   
    }

    // Update is called once per frame
    void Update()
    {

    }

    private void SetAudioButtons()
    {
        // The toggles write musicOn and sfxOn; saving here keeps them across a restart.
        GameDataEditor.GDEDataManager.Save();



        // Only the button that would change the state is shown: with music on, the off button is
        // visible and the on button hidden.
        if (GameDataScript.gameData.musicOn)
        {

            MusicOnBtnGo.SetActive(false);
            MusicOffBtnGo.SetActive(true);
        }
        else
        {
            MusicOnBtnGo.SetActive(true);
            MusicOffBtnGo.SetActive(false);
        }

        if (GameDataScript.gameData.sfxOn)
        {
            SoundOnBtnGo.SetActive(false);
            SoundOffBtnGo.SetActive(true);
        }
        else
        {
            SoundOnBtnGo.SetActive(true);
            SoundOffBtnGo.SetActive(false);
        }

    }

    public void MusicOffPressed()
    {
        // The flag is written before SetAudioButtons so the save inside it stores the new value.
        GameDataScript.gameData.musicOn = false;
        audioScript.muteMusic();
        SetAudioButtons();
    }

    public void MusicOnPressed()
    {
        GameDataScript.gameData.musicOn = true;
        audioScript.unMuteMusic();
        SetAudioButtons();
    }

    public void SoundOffPressed()
    {
        GameDataScript.gameData.sfxOn = false;
        audioScript.muteSfx();
        SetAudioButtons();
    }

    public void SoundOnPressed()
    {
        GameDataScript.gameData.sfxOn = true;
        audioScript.unMuteSfx();
        SetAudioButtons();
    }

    public void RestorePurchasesPressed()
    {
    }



    public void CloseOverlay()
    {
        Overlay.SetActive(false);
    }

    public void OpenOverlay()
    {
        Overlay.SetActive(true);
    }
}
