using UnityEngine;

public class OverworldJukebox : MonoBehaviour
{
    public static OverworldJukebox theInstance;

    public AudioSource musicSource;
    public AudioSource oneshotSource;

    public AudioClip townMusic;
    public AudioClip jump;
    public AudioClip listRatchet;
    public AudioClip genericUiClick;
    public AudioClip buildingRepair;

    bool cued;

    public static OverworldJukebox Get()
    {
        if (theInstance == null)
        {
            theInstance = FindObjectOfType(typeof(OverworldJukebox)) as OverworldJukebox;
        }
        return theInstance;
    }

    void Start()
    {
        SetMusicVolume(SerialisationHelper.GetMusicVolume());
        SetSoundVolume(SerialisationHelper.GetSoundVolume());
    }

    // The town's music starts once the player is in (after the title, or straight away on a return).
    public void Cue()
    {
        if (cued)
        {
            return;
        }
        cued = true;
        musicSource.clip = townMusic;
        musicSource.Play();
    }

    public void SetMusicVolume(int musicVolume)
    {
        musicSource.volume = musicVolume / 100f;
    }

    public void SetSoundVolume(int soundVolume)
    {
        oneshotSource.volume = soundVolume / 100f;
    }

    public void PlayJump()
    {
        oneshotSource.PlayOneShot(jump);
    }

    public void PlayListRatchet()
    {
        oneshotSource.PlayOneShot(listRatchet);
    }

    public void PlayGenericUIClick(float volume)
    {
        oneshotSource.PlayOneShot(genericUiClick, volume);
    }

    public void PlayBuildingRepair()
    {
        oneshotSource.PlayOneShot(buildingRepair);
    }
}
