/*
 * Shared z depths for drawing layers and the camera, with a helper that turns a layer depth into a
 * distance from the camera.
 */
using UnityEngine;

public class LayerHelp : MonoBehaviour {
    public static float TargetterLayer = -0.8f;
    public static float SkillAnimationLayer = -1.05f;
    public static float UpperSkillAnimationLayer = -10.05f;
    public static float EnergyParticles = -8;
    public static float CorridorNotificationLayer = -12f;
    public static float BoardNotificationLayer = -12f;
    public static float SlideHintLayer = -12.5f;
    public static float MatchVisLayer = -1.1f;
    public static float SliderLayer = -3.5f;
    public static float LevelEndNotificationLayer = -15.0f;
    public static float RankUpNotificationLayer = -70.0f;
    public static float UpgradeConfirmationLayer = -14.0f;
    public static float ProjectileLayer = -8.0f;

    /// <summary>
    /// Z of the camera; DistanceFromCamera measures every layer against it.
    /// </summary>
    public static float cameraPosition = -105.6569f;

    public static float JustAboveGrid = -0.03f;
    public static float ContractLayer = -6.0f;
    public static float RoomLayer = -2.0f;
    public static float RoomComponentLayer = -5.0f;
    public static float DoorLayer = -5.5f;

    public static float DistanceFromCamera(float layer) {
        // Equals layer minus cameraPosition: RoomLayer -2 gives about 103.66 and
        // RankUpNotificationLayer -70 about 35.66, so more negative layers sit closer to the
        // camera.
        return -(cameraPosition - layer);
    }
}
