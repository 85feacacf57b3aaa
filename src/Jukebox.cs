/*
 * Central sound player: a scene singleton reached through Get, holding separate AudioSources for
 * tiles, music, one-shot effects, matches, objectives and scroll transforms. Start applies the
 * saved music and sound volumes and starts a random music track. The Play methods mostly fire
 * clips as one-shots, while match, scroll and objective sounds also vary their source's pitch.
 * CueEndLevel fades the music out while playing the end-of-level tag.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Jukebox : MonoBehaviour {
	
	/// <summary>
	/// Filled lazily by Get; if no Jukebox exists it stays null and Get searches again on the next
	/// call.
	/// </summary>
	public static Jukebox theInstance = null;

    public bool tileClipPlaying;

    public AudioSource tileSource;
    public AudioSource musicSource;
    public AudioSource oneshotSource;
    public AudioSource matchSource;
    public AudioSource objectiveSource;
    public AudioSource ScrollTransformSource;

    public AudioClip TileBreak1;

    public AudioClip TileHit1;
    public AudioClip TileHit2;
    public AudioClip PhysicalHit;
    public AudioClip MagicalHit;
    public AudioClip SwordSwipe;
    public AudioClip DoorUnlock;
    public AudioClip ChestUnlock;
    public AudioClip LineDrag;

    public List<AudioClip> musicTracks;

    public AudioClip scrollTransform;
	public AudioClip AxeThrow;
	public AudioClip SpellThrow;
    public AudioClip Gulp;
    public AudioClip LockpickSwoosh;
    public AudioClip ShieldCollect;
    public AudioClip ResourceCollect;
    public AudioClip ItemFind;
    public AudioClip Poision;
    public AudioClip Freeze;
    public AudioClip GenericUiClick;
    public AudioClip levelEndTag;
    public AudioClip levelCompleteBounce;
    public AudioClip objectiveWin;
    public AudioClip objectiveLose;
    public AudioClip rangedBlock;
    public AudioClip powerupSuccess;
    public AudioClip powerupFail;

    public AudioClip listRatchet;

    /// <summary>
    /// Last combo passed to PlayMatchSound; not read inside this class.
    /// </summary>
    public int lastComboCount;
    /// <summary>
    /// Pitch for the next objective-win sound; it is raised per win and not reset in this class.
    /// </summary>
    private float objectivePitch = 1;

    void Start() {
        // Saved volumes are read as 0 to 100 and scaled to Unity's 0 to 1 range by the setters.
        int musicVolume = SerialisationHelper.GetMusicVolume();
        SetMusicVolume(musicVolume);
        int soundVolume = SerialisationHelper.GetSoundVolume();
        SetSoundVolume(soundVolume);

        AudioClip music = musicTracks[Random.Range(0, musicTracks.Count)];
        musicSource.clip = music;
        // AudioSource.Play(ulong) delays the start by this many samples; at a 44.1 kHz output rate
        // that is about 1.36 seconds.
        musicSource.Play(60000);
    }

    public void SetSoundVolume(int soundVolume) {
        // Music is excluded, so 75 sets every effect source to 0.75 while the music keeps its own
        // level.
        tileSource.volume = soundVolume / 100f;
        oneshotSource.volume = soundVolume / 100f;
        matchSource.volume = soundVolume / 100f;
        objectiveSource.volume = soundVolume / 100f;
        ScrollTransformSource.volume = soundVolume / 100f;
    }

    public void SetMusicVolume(int musicVolume) {
        musicSource.volume = musicVolume / 100f;
    }

	public void PlayMatchSound(int comboCount) {
        lastComboCount = comboCount;
		// Lerp clamps its fraction, so combo 5 gives pitch 1.1 and any combo of 10 or more gives
		// 1.2.
		float pitch = Mathf.Lerp(1f, 1.2f, comboCount / 10f);
		matchSource.pitch = pitch;
		matchSource.PlayOneShot(TileBreak1);
	}

	public static Jukebox Get() {
		if(theInstance == null) {
			theInstance = FindObjectOfType(typeof(Jukebox)) as Jukebox;		
		}
		return theInstance;
	}

    internal void PlayTileClick() {
        // Integer Range gives 0 to 99; values 51 to 99 (49 cases) pick TileHit1, the other 51 pick
        // TileHit2.
        AudioClip clip = (UnityEngine.Random.Range(0,100) > 50 ? TileHit1 : TileHit2);
        oneshotSource.PlayOneShot(clip);
    }

    internal void PlayAttack(AttackSource source, bool armoured = false) {
        // Armour takes precedence: a block sound plays instead of any hit sound.
        if(armoured) {
            oneshotSource.PlayOneShot(rangedBlock);
            return;
        }

        // Sources other than Sword and Staff play nothing.
        if(source == AttackSource.Sword) {
            oneshotSource.PlayOneShot(PhysicalHit);
        }
        if(source == AttackSource.Staff) {
            oneshotSource.PlayOneShot(MagicalHit);
        }
    }

    internal void PlayDoorUnlock() {
        oneshotSource.PlayOneShot(DoorUnlock);
    }

    internal void PlayChestUnlock() {
        oneshotSource.PlayOneShot(ChestUnlock);
    }

    internal void PlayRangedBlock() {
        oneshotSource.PlayOneShot(rangedBlock);
    }

    internal void PlayScrollClick() {
        tileSource.PlayOneShot(LineDrag);
    }

    internal void PlayScrollTransform(int count) {
        // Pitch grows by 0.04 per count with no cap: count 5 gives 1.2, count 25 gives 2.
        float pitch = Mathf.Min(1+0.04f*count);
        ScrollTransformSource.pitch = pitch;
        ScrollTransformSource.PlayOneShot(scrollTransform);
    }

    internal void PlaySwipe() {
        oneshotSource.PlayOneShot(SwordSwipe);
    }

	internal void PlayAxeThrow() {
		oneshotSource.PlayOneShot(AxeThrow);
	}

	internal void PlaySpellThrow() {
		oneshotSource.PlayOneShot(SpellThrow);
	}

    internal void PlayGulp() {
        oneshotSource.PlayOneShot(Gulp);
    }
    
    internal void PlayLockpickSwish() {
        oneshotSource.PlayOneShot(LockpickSwoosh);
    }

    internal void PlayResourceCollect() {
        oneshotSource.PlayOneShot(ResourceCollect);
    }

    internal void PlayShieldCollect() {
        oneshotSource.PlayOneShot(ShieldCollect);
    }

    internal void PlayItemFind() {
        oneshotSource.pitch = 1;
        oneshotSource.PlayOneShot(ItemFind);
    }

    internal void PlayPoision() {
        oneshotSource.PlayOneShot(Poision);
    }

    internal void PlayFreze() {
        oneshotSource.PlayOneShot(Freeze);
    }

    internal void PlayGenericUiClick() {
        // Plays at 80% of the source's volume.
        oneshotSource.PlayOneShot(GenericUiClick, 0.8f);
    }

    internal void PlayLevelCompleteBounce() {
        oneshotSource.PlayOneShot(levelCompleteBounce, 1f);
    }

    internal void PlayPowerupSuccess() {
        oneshotSource.PlayOneShot(powerupSuccess, 1f);
    }

    internal void PlayPowerupFail() {
        oneshotSource.PlayOneShot(powerupFail, 1f);
    }

    internal void CueEndLevel() {
        // Both run together: the fade proceeds over frames on the music source while the tag plays
        // on the one-shot source, which the fade does not touch.
        StartCoroutine(FadeMusic());
        oneshotSource.PlayOneShot(levelEndTag);
    }

    private IEnumerator FadeMusic() {
        float time = 0f;
        while(time < 1f) {
            time += Time.deltaTime;
            // Subtracts the total elapsed time, not the frame's share, so the drop speeds up: at
            // 60 frames a second a volume of 1 reaches 0 after about 11 frames.
            musicSource.volume = Mathf.Max(0f, musicSource.volume - time);

            yield return 0;
        }
        // Forces silence once a second has passed, whatever the volume was.
        musicSource.volume = 0f;
    }

    public void PlayObjectiveWin() {
        objectiveSource.pitch = objectivePitch;
        // Uses Play on an assigned clip rather than PlayOneShot, so a new win restarts the sound
        // on this source instead of layering over it.
        objectiveSource.clip = objectiveWin;
        objectiveSource.Play();

        // Successive wins play at 1.0, then 1.1, then 1.2 and so on.
        objectivePitch += 0.1f;
    }

    public void PlayObjectiveLose() {
        oneshotSource.PlayOneShot(objectiveLose);
    }

    internal void PlayListRatchet() {
        oneshotSource.PlayOneShot(listRatchet);
    }
}
