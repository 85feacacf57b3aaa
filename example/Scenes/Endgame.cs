using System.Collections.Generic;
using UnityEngine;

// Endgame: the credits. A row of message templates (a mob that strikes its header and value into
// view) under the header that EndGameScript slides along, the credits' jukebox, the shaker the
// strikes shake, and the screen-wide ReturnTap back to the town. The Initialiser gives the
// Socialite and the LifetimeStats when the scene is started on its own.
public static class Endgame
{
    // One template per message EndGameScript writes (the landscape list).
    const int MessageCount = 26;
    const float Spacing = 300f;
    static readonly string[] MobSprites = { "Mob_Rat", "Mob_Goblin", "Mob_Skeleton", "Mob_WhiteDragon", "Mob_RedDragon", "Mob_BlackDragon" };

    public static void Build()
    {
        Scenes.MainCamera().gameObject.AddComponent<ShakeController>();
        Scenes.Initialiser();

        var jukebox = Scenes.Object<EndgameJukebox>("EndgameJukebox");
        jukebox.winSource = Source(jukebox, "Win");
        jukebox.musicSource = Source(jukebox, "Music");
        jukebox.oneShotSource = Source(jukebox, "OneShot");
        jukebox.hit = new AudioClip();
        jukebox.scratch = new AudioClip();

        var script = Scenes.Object<EndGameScript>("EndGameScript");
        script.headerParent = new GameObject("Headers").transform;
        script.messageTemplates = new List<EndgameMessage>();
        for (int i = 0; i < MessageCount; i++)
        {
            var message = Scenes.Child<EndgameMessage>(script.headerParent, "Message" + i, new Vector3(i * Spacing, 0, 0));
            message.mobSprite = Scenes.Sprite(Scenes.Child(message, "Mob", new Vector3(60, -20, 0)), MobSprites[i % MobSprites.Length]);
            message.headerTextMesh = Scenes.Text(Scenes.Child(message, "Header", new Vector3(0, 30, 0)), "");
            message.valueTextMesh = Scenes.Text(Scenes.Child(message, "Value", new Vector3(0, -10, 0)), "");
            message.logoSprite = Scenes.Sprite(Scenes.Child(message, "Logo", new Vector3(0, -10, 0)), "FENVEZALogo");
            message.logoSprite.gameObject.active = false;
            script.messageTemplates.Add(message);
        }

        script.returnTap = Scenes.Object<ReturnTap>("ReturnTap");
        script.returnTap.transform.position = new Vector3(0, 0, -5);
        Scenes.Box(script.returnTap.gameObject, new Vector3(300, 220, 1));
    }

    static AudioSource Source(Component on, string name)
    {
        var source = Scenes.Child<AudioSource>(on, name, Vector3.zero);
        source.clip = new AudioClip();
        return source;
    }
}
