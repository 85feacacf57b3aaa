/*
 * Picks, once in Awake, which of five supported screen shapes the device is closest to, and
 * exposes it as ClosestAspect for the home-screen switchers, which reach it through the cached Get
 * lookup. The ratio is height over width, so the values are above 1 for portrait screens.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class HomePositionLoader : MonoBehaviour
{
    public float ClosestAspect;
    public List<float> aspectRatios;
    public static HomePositionLoader instance;
    public float ThreeToTwo = 1.5f;

    public float SixteenToNine = 1.775f;
    public float FiveToThree = 1.6666666f;

    public float SeventeenToTen = 1.7066667f;
    public float EightToFive = 1.6f;

	
    // Use this for initialization
    void Awake()
    {
        aspectRatios = new List<float>();
        aspectRatios.Add(ThreeToTwo);
        aspectRatios.Add(SixteenToNine);
        aspectRatios.Add(FiveToThree);
        aspectRatios.Add(SeventeenToTen);
        aspectRatios.Add(EightToFive);
        float height = Helpers.GetScreenHeight() * 1f;
        float width = Helpers.GetScreenWidth() * 1f;
        float heightOnWidth = height / width;
        // Starts from 3:2, so a screen that matches nothing keeps that layout; e.g. a 768-high,
        // 1024-wide screen gives 1.333, no candidate beats 1.5, and 3:2 stays.
        ClosestAspect = ThreeToTwo;//worst case
        foreach (float aspect in aspectRatios)
        {
            var distance = Mathf.Abs(heightOnWidth - aspect);
            var checkAgainst = Mathf.Abs(heightOnWidth - ClosestAspect);
            Debug.Log(distance + " away for " + aspect);

            // A candidate wins only if it is nearer than the current pick and at most 0.02 above
            // the screen ratio; e.g. a 1136-high, 640-wide screen gives 1.775, which matches 16:9
            // exactly.
            if (distance < checkAgainst)
            {
                Debug.Log("better match for " + aspect);
                Debug.Log(aspect - heightOnWidth);
                if (aspect - heightOnWidth < .02f)
                {
                    ClosestAspect = aspect;
                }
            }
        }

    }

    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>Returns the HomePositionLoader</summary>
    public static HomePositionLoader Get()
    {
        // Caches the first HomePositionLoader found in the scene, and returns null if there is
        // none.
        if (instance == null)
            instance = (HomePositionLoader)UnityEngine.Object.FindObjectOfType(typeof(HomePositionLoader));
        return instance;
    }
}
