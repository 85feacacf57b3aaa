/*
 * Loads the portrait or landscape overworld scene one frame after start, and on iPhone or Android
 * draws splashImage across the whole screen meanwhile.
 */
using System.Collections;
using UnityEngine;

public class InitialSceneLoader : MonoBehaviour
{
    public Texture2D splashImage;
    public Texture2D Splash1920;
    public Texture2D Splash1344;
    public Texture2D Splash1136;

    // Use this for initialization
    void Start()
    {
        StartCoroutine(DoLoad());
    }

    IEnumerator DoLoad()
    {
        // Waiting one frame lets a frame, including the splash drawn in OnGUI, render before the
        // synchronous level load.
        yield return 0;
        if (Locator.Portrait)
        {
            Application.LoadLevel("NewOverworld");
        }
        else
        {
            Application.LoadLevel("NewOverworldLandscape");
        }
    }

    // Update is called once per frame
    void Update()
    {
    }

    void OnGUI()
    {
        if (Helpers.GetScreenHeight() == 1920 || Helpers.GetScreenHeight() == 2208)
        {
            Debug.Log("setting splash image to 1920");
        }

        if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
        {
            Rect theRect = new Rect(0, 0, Helpers.GetScreenWidth(), Helpers.GetScreenHeight());
            Debug.Log("Drawing a rect from 0 0 with dimeensions" + Helpers.GetScreenHeight() + "," + Helpers.GetScreenWidth());
            // ScaleAndCrop fills the full screen rect and crops whatever overflows, keeping the
            // image's proportions.
            GUI.DrawTexture(theRect, splashImage, ScaleMode.ScaleAndCrop);
        }

    }
}
