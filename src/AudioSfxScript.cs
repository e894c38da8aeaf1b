using UnityEngine;

/// <summary>
/// Plays the music of the menu and of the levels and the card sounds, and mutes music and sound
/// effects as the options say.
/// </summary>
public class AudioSfxScript : MonoBehaviour
{
    public AudioSource menuMusic;
    public AudioSource level1Music;

    public AudioSource cardUnlock;
    public AudioSource cardUnlockCommon;
    public AudioSource cardUnlockRare;


    void Start()
    {
        // The music may already play: MenuStageScript starts it from OnEnable, before the game
        // data is loaded, so the saved settings are applied here.
        if (!GameDataScript.gameData.musicOn)
        {
            muteMusic();
        }
        if (!GameDataScript.gameData.sfxOn)
        {
            muteSfx();
        }
    }

    void Update()
    {
    }

    public void playMenuMusic()
    {
        if (!menuMusic.isPlaying) menuMusic.Play();
    }

    public void stopMenuMusic()
    {
        menuMusic.Stop();
    }

    public void playLevel1Music()
    {
        if (!level1Music.isPlaying) level1Music.Play();
    }

    public void stopLevel1Music()
    {
        level1Music.Stop();
    }

    public void muteMusic()
    {
        SetMusicMute(true);
    }

    public void unMuteMusic()
    {
        SetMusicMute(false);
    }

    public void muteSfx()
    {
        SetSfxMute(true);
    }

    public void unMuteSfx()
    {
        SetSfxMute(false);
    }

    public void playCardUnlock()
    {
        cardUnlock.Play();
    }

    public void playCardUnlockCommon()
    {
        cardUnlockCommon.Play();
    }

    public void playCardUnlockRare()
    {
        cardUnlockRare.Play();
    }

    void SetMusicMute(bool mute)
    {
        menuMusic.mute = mute;
        level1Music.mute = mute;
    }

    void SetSfxMute(bool mute)
    {
        cardUnlock.mute = mute;
        cardUnlockCommon.mute = mute;
        cardUnlockRare.mute = mute;
    }
}
