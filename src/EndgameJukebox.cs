/*
 * Plays the endgame audio through three sources: a win theme, main music that starts partway into
 * its clip, and one-shot effects for the scratch and hit sounds. A lazily cached static lookup
 * gives other scripts access.
 */
using UnityEngine;

public class EndgameJukebox : MonoBehaviour {
	public AudioSource winSource;
	public AudioSource musicSource;
	
	public AudioSource oneShotSource;
	
	public AudioClip hit;
	public AudioClip scratch;
	
	public static EndgameJukebox instance;

    public void Start()
    {
        // The saved volume runs from 0 to 100 and is scaled to 0 to 1 with a floor of 0.3. A saved
        // 10 plays at 0.3, and 80 plays at 0.8.
        musicSource.volume = Mathf.Max(0.3f, SerialisationHelper.GetMusicVolume() / 100f);
    }

	public void PlayWinTheme()
	{
		winSource.Play();
	}
	
	public void DoScratch()
	{
		// The win theme is stopped first so the scratch replaces it instead of playing over it.
		winSource.Stop();
		oneShotSource.PlayOneShot(scratch);
	}
	
	public void PlayHit()
	{
		oneShotSource.PlayOneShot(hit);
	}
	
	public static EndgameJukebox Get()
	{
		// The first call searches the scene, and later calls reuse the result. Unity treats a
		// destroyed object as equal to null, so a destroyed instance triggers a new search.
		if(instance == null)
		{
			instance = (EndgameJukebox)FindObjectOfType(typeof(EndgameJukebox));
		}
		
		return instance;
	}

    internal void SwitchToMain()
    {
        // Playback begins 5.8 seconds into the clip instead of at the start.
        musicSource.time = 5.8f;
        musicSource.Play();
    }
}
