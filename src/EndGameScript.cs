/*
 * Runs the end-of-game credits and statistics sequence. Start sets whether the return tap is
 * usable, orders the message templates from left to right, builds the header and value pairs from
 * lifetime stats, reports an achievement, starts the DoEndgame coroutine and exports saved data.
 * DoEndgame plays the win music, a scratch and then the main theme. It then steps through the
 * templates, shifting headerParent to each one and telling it to show the pair with the same
 * index. At the end it records that the credits were watched and enables the return tap.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Coroutine script for endgame
/// </summary>
public class EndGameScript : MonoBehaviour {

    /// <summary>
    /// List of (mid-level) End-game messages [template])
    /// </summary>
    public List<EndgameMessage> messageTemplates;

    /// <summary>
    /// Header and value text for each message template
    /// </summary>
    public List<KeyValuePair<string, string>> messages;

    /// <summary>
    /// DoEndgame moves this transform by each template's negative world x in turn.
    /// </summary>
    public Transform headerParent;

    /// <summary>
    /// Quick argument for stats
    /// </summary>
    public LifetimeStats stats;

    /// <summary>
    /// Its collider controls whether the player can return. It starts enabled only if the credits
    /// were watched before, and DoEndgame enables it once every message has played.
    /// </summary>
    public ReturnTap returnTap;
	// Use this for initialization
	void Start () 
    {
		bool creditsWatched = SerialisationHelper.GetCreditsWatched();
		returnTap.collider.enabled = creditsWatched;

        stats = LifetimeStats.Get();
        // Sorts by world x from left to right, so templates[i] shows messages[i] in screen order.
        // Convert.ToInt32 rounds the difference, so templates less than about half a unit apart
        // may compare as equal.
        messageTemplates.Sort((l, r) => Convert.ToInt32(l.transform.position.x - r.transform.position.x));

        LoadMessages();

        // A mismatch is only logged. DoEndgame reads messages[i] for every template index, so
        // there must be at least as many messages as templates.
        if (messages.Count != messageTemplates.Count)
        {
            Debug.LogError("I have " + messageTemplates.Count + " templates but " + messages.Count + "  messages");
        }

		Socialite socialite = this.GetObjectOfType<Socialite>();
		socialite.ReportAchievement("Freedom", 100);

		// The coroutine runs up to its first yield right away, so the win theme starts before
		// ExportData is called.
		StartCoroutine(DoEndgame());
		SerialisationHelper.ExportData ();
	}

    private IEnumerator DoEndgame()
    {
        EndgameJukebox.Get().PlayWinTheme();

        // Timeline: 4 seconds of win theme, then the scratch, 1 second, then the main music
        // begins.
        yield return new WaitForSeconds(4f);

        EndgameJukebox.Get().DoScratch();

        yield return new WaitForSeconds(1f);

        EndgameJukebox.Get().SwitchToMain();

        for (int i = 0; i < messageTemplates.Count; i++)
        {
            EndgameMessage nextTemplate = messageTemplates[i];

            // The move is relative and linear and takes 1 second. The 2 second wait below lets it
            // finish before the message plays.
            iTween.MoveBy(headerParent.gameObject, iTween.Hash("x", -nextTemplate.transform.position.x, "time", 1f, "easetype", iTween.EaseType.linear));

            yield return new WaitForSeconds(2f);

            // DoMessage returns the length of its animation, and 1 second is added as a pause.
            // With the template defaults this is 0.15 + 0.3 + 0.8 + 1 = 2.25 seconds, so each
            // template takes about 4.25 seconds including the 2 second move wait.
            float waitTime = nextTemplate.DoMessage(messages[i].Key, messages[i].Value);
            waitTime += 1f;

            yield return new WaitForSeconds(waitTime);

        }

		SerialisationHelper.SetCreditsWatched (1);
		returnTap.collider.enabled = true;

    }

    /// <summary>
    /// Load all messages that should appear in levelEnd from player stats
    /// </summary>
    private void LoadMessages()
    {
        // The list is rebuilt on every call. Order matters because each entry is matched by index
        // to the sorted templates.
        messages = new List<KeyValuePair<string, string>>();


        // This value is a marker, not display text. EndgameMessage shows its logo sprite and the
        // header alone when the value equals this string.
        messages.Add(new KeyValuePair<string, string>("A Game\n By", "FENVEZALogo"));
        messages.Add(new KeyValuePair<string, string>("Design, Art & Code", "@PatDeveloper"));

        // TimeSpent is used as seconds. For example, 3725 becomes 01:02:05, and a day or more
        // shows a day prefix such as 1.00:00:00.
        messages.Add(new KeyValuePair<string, string>("Time In Dungeon", new TimeSpan(0, 0, 0, stats.TimeSpent.Value).ToString()));

        // Concatenating with the empty string turns the number into its text form.
        messages.Add(new KeyValuePair<string, string>("Monsters Killed", "" + stats.MobsKilled.Value));

        messages.Add(new KeyValuePair<string, string>("Chests Opened", "" + stats.ChestsOpened.Value));

        messages.Add(new KeyValuePair<string, string>("Best Score", "" + stats.FinalPoints.Value));
        messages.Add(new KeyValuePair<string, string>("All time Score", "" + stats.TotalPoints));
        messages.Add(new KeyValuePair<string, string>("Testing", "Robin Ashby\nKim Doyle"));
        messages.Add(new KeyValuePair<string, string>("Casey Morgan", "Jamie Quinn\nDrew Parker"));
        messages.Add(new KeyValuePair<string, string>("Riley F-H", "Sky Hollis\nAvery Lane"));
        messages.Add(new KeyValuePair<string, string>("Jordan Blake", ""));


        messages.Add(new KeyValuePair<string, string>("Double Matches", "" + stats.DoubleStrikes.Value));

        messages.Add(new KeyValuePair<string, string>("Triple Matches", "" + stats.TripleStrikes.Value));




        messages.Add(new KeyValuePair<string, string>("Highest Chain", "" + stats.HighestChain.Value));

        messages.Add(new KeyValuePair<string, string>("Boss Monsters Killed", "" + stats.BossMobsKilled.Value));

        messages.Add(new KeyValuePair<string, string>("Main Theme", "Taylor Brookes"));
        messages.Add(new KeyValuePair<string, string>("Gold Found", "" + stats.GoldGained.Value));

        messages.Add(new KeyValuePair<string, string>("Wood Found", "" + stats.WoodGained.Value));

        messages.Add(new KeyValuePair<string, string>("Stone Found", "" + stats.StoneGained.Value));

        messages.Add(new KeyValuePair<string, string>("Experience Gained", "" + stats.ExpGained.Value));



        messages.Add(new KeyValuePair<string, string>("Four-In-A-Rows", "" + stats.FourInARows.Value));

        messages.Add(new KeyValuePair<string, string>("Five-In-A-Rows", "" + stats.FiveInARows.Value));

        messages.Add(new KeyValuePair<string, string>("Special Thanks", "Morgan Ellis"));
        messages.Add(new KeyValuePair<string, string>("/r/gamedev", "TIGSource Folks"));
        messages.Add(new KeyValuePair<string, string>("Thanks For Playing!", ""));
        
		// Only the closing prompt depends on orientation: "Tap" in portrait and "Click" otherwise.
		if(Locator.Portrait)
		{

			messages.Add(new KeyValuePair<string, string>("Keep playing if", "you want\nTap to Return"));
		}	
		else
		{
				messages.Add(new KeyValuePair<string, string>("Keep playing if", "you want\nClick to Return"));	
		}
         
	}


}
