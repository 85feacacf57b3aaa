using UnityEngine;

// Static screen layout. Phones (iOS, Android) run portrait; every other player is a desktop in
// landscape, 1024x768. Its camera sits at x 0, y 0 and sees x -133..133, y -100..100
// (orthographic size 100): the corridor runs along the top (y 50..100), above the board, which
// fills LineScroller's wrap bounds (x -64..64, y -97..50).
public static class Locator
{
    public static bool MoreW;

    public static bool IsTall;

    public static bool Portrait
    {
        get
        {
            return Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android;
        }
    }

    public static void Init()
    {
        // Tall: a portrait screen taller than the 2:3 the layout was made for.
        IsTall = Portrait && Helpers.GetScreenHeight() * 1f / Helpers.GetScreenWidth() > 1.51f;
    }

    // Where the character stands when the progress runs out (left end of the corridor).
    public static Vector3 LevelFailPosition()
    {
        return new Vector3(-92f, 66f, LayerHelp.RoomComponentLayer);
    }

    // Where the character stands at full progress (right end of the corridor).
    public static Vector3 RankUpPosition()
    {
        return new Vector3(72f, 66f, LayerHelp.RoomComponentLayer);
    }

    public static Vector3 CorridorFlashPosition()
    {
        return new Vector3(0f, 75f, LayerHelp.CorridorNotificationLayer + 1f);
    }

    public static float CorridorFlashXScale()
    {
        return 270f;
    }

    // Above the character's place near full progress.
    public static Vector3 RewardTickerPosition()
    {
        return new Vector3(62f, 90f, LayerHelp.CorridorNotificationLayer);
    }

    public static Vector3 LevelCompletePopup()
    {
        return new Vector3(0f, 0f, LayerHelp.LevelEndNotificationLayer);
    }

    // Room components wait beyond the right edge of the screen until they scroll past this.
    public static float SpawnAtX()
    {
        return 150f;
    }

    public static Vector3 ChargeBarPosition()
    {
        return new Vector3(0f, 68f, LayerHelp.CorridorNotificationLayer);
    }

    // Over the training yard in the town (the Trainer's NavPoint), where the player should go next.
    public static Vector3 TwinkleParticles()
    {
        GameObject trainer = GameObject.Find(OverworldActioner.Trainer);
        Vector3 yard = trainer != null ? trainer.transform.position : Vector3.zero;
        return new Vector3(yard.x, yard.y + 10f, yard.z - 1f);
    }
}
