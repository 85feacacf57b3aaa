/*
 * Makes sure the services the game needs exist when a scene starts: it sets the frame rate and
 * time scale, initialises the camera, and creates a FontLoader, Database, LifetimeStats, Player
 * and Socialite when the scene has none, and all but the FontLoader are kept across scene loads.
 * Running in Awake puts this ahead of other objects' Start methods.
 */
using System;
using UnityEngine;

public class Initialiser : MonoBehaviour
{
    public Player playerPrefab;
    public Database databasePrefab;
    public FontLoader fontLoaderPrefab;
    public Socialite socialitePrefab;

    // Update is called once per frame
    void Update()
    {
    }

    void Awake()
    {
        Application.targetFrameRate = 120;
        Application.runInBackground = true;
        // timeScale persists across scene loads, so it is reset to 1 here.
        Time.timeScale = 1f;

        CameraLoader cmLoader = this.GetObjectOfType<CameraLoader>();
        // A CameraLoader must be in the scene, since Init is called on it directly.
        cmLoader.Init();

        var fontLoader = this.GetObjectOfType<FontLoader>();
        if (!fontLoader)
        {
            FontLoader fLoader = ((FontLoader)Instantiate(fontLoaderPrefab));
            fLoader.name = "___DEBUG FONTLOADER__";
            fLoader.LoadFonts(false);
        }

        Database db = (Database)FindObjectOfType(typeof(Database));
        //if there isn't a Database in the scene, load in a new one
        if (db == null)
        {
            Database theDb = ((Database)Instantiate(databasePrefab));
            theDb.name = "____DEBUG DATABASE___";
            theDb.LoadAll();
            DontDestroyOnLoad(theDb);

            // Analytics is only initialised when this Awake had to create the Database.
            Analytics.Initialise();
        }

        LifetimeStats ls = (LifetimeStats)FindObjectOfType(typeof(LifetimeStats));
        if (ls == null)
        {
            GameObject statsObject = new GameObject();
            statsObject.AddComponent<LifetimeStats>();
            statsObject.name = "____DEBUG LIFETIME STATS___";
            DontDestroyOnLoad(statsObject);
        }

        Player thePlayer = (Player)FindObjectOfType(typeof(Player));
        //if there isn't a Player in the scene, load in a new one
        if (thePlayer == null)
        {
            string playerString = SerialisationHelper.GetPlayerString();
            // With no saved player string, a fresh player is created and saved at once, so the
            // next launch takes the deserialise branch.
            if (String.IsNullOrEmpty(playerString))
            {
                Player player = ((Player)Instantiate(playerPrefab));
                player.name = "___Fresh New Player___";
                player.Init();
                SerialisationHelper.SavePlayer( player.Serialize());
                DontDestroyOnLoad(player);
            }
            else
            {
                Player player = Player.Deserialize(playerString, playerPrefab);
                player.name = "___Deserialised Player___";
                DontDestroyOnLoad(player);
            }
            // The Socialite check sits inside the no-Player branch, so a scene that already
            // contains a Player never gets one created here.
            if (this.GetObjectOfType<Socialite>() == null)
            {
                Socialite sociality = (Socialite)Instantiate(socialitePrefab);
                sociality.name = "Socialite";
                DontDestroyOnLoad(sociality);
            }
        }
    }
}
