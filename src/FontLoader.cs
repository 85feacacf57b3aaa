/*
 * Picks a main and a small tk2dFont that suit the screen's pixels per orthographic unit, then sets
 * each one's target size and texture filtering. LoadFonts fills two size-keyed tables and two
 * per-font tables of ideal ortho size and height. It divides screen height by
 * Camera.main.orthographicSize and takes the nearest key from each size table. A font whose key is
 * within 0.2 is committed at the current camera values with point filtering; otherwise it is
 * committed at its ideal values. When the height-to-width ratio is below 1.5, both choices are
 * replaced by FixedSysFourteen and FixedSysExtraSmall at 100/960.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class FontLoader : MonoBehaviour
{
    public tk2dFont FourteenBorderCollected;
    public tk2dFont FixedSysFourteen;
    public tk2dFont FixedSysSixtyFour;
    public tk2dFont RegularSix;
    public tk2dFont DroidFont;
    public tk2dFont NineSixty;
    public tk2dFont BiggyFont;
    public tk2dFont EvenBiggier;
    public tk2dFont CollectedExtraSmall;
    public tk2dFont FixedSysExtraSmall;
    public tk2dFont ProggySquare;
    public tk2dFont DoublePixelBerry;
    /// <summary>
    /// Keyed by screen height divided by orthographic size; the key nearest that measured value
    /// selects the main font.
    /// </summary>
    public Dictionary<float, tk2dFont> fontForSizeDictionary = new Dictionary<float, tk2dFont>();
    public Dictionary<float, tk2dFont> smallFontForSizeDictionary = new Dictionary<float, tk2dFont>();

    /// <summary>
    /// Ideal ortho size and target height per font, used when the chosen key lies 0.2 or more from
    /// the measured value.
    /// </summary>
    public Dictionary<tk2dFont, float> fontIdealOrtho = new Dictionary<tk2dFont, float>();
    public Dictionary<tk2dFont, float> fontIdealHeight = new Dictionary<tk2dFont, float>();

    public tk2dFont FontToUse;
    public tk2dFont SmallFontToUse;
    /// <summary>
    /// Set only when FixedSysFourteen is reached through the 10.800001 key.
    /// </summary>
    public bool SeventTwentyException;

    internal void LoadFonts(bool force = false)
    {
        // Keeps this object, and the fonts chosen into its fields, alive across scene loads.
        DontDestroyOnLoad(gameObject);
        fontForSizeDictionary[9.6f] = FourteenBorderCollected;
        smallFontForSizeDictionary[9.6f] = CollectedExtraSmall;

        fontForSizeDictionary[4.8f] = FourteenBorderCollected;
        smallFontForSizeDictionary[4.8f] = DoublePixelBerry;

        // These keys sit just beside 4.8 and 9.6 and map to FixedSysFourteen. A measured value
        // closer to one of them than to the exact key gets FixedSysFourteen instead.
        fontForSizeDictionary[4.8001003f] = FixedSysFourteen;
        fontForSizeDictionary[4.7999f] = FixedSysFourteen;
        fontForSizeDictionary[9.6001005f] = FixedSysFourteen;
        fontForSizeDictionary[9.5999f] = FixedSysFourteen;

        smallFontForSizeDictionary[9.6001005f] = FixedSysExtraSmall;
        smallFontForSizeDictionary[9.5999f] = FixedSysExtraSmall;

        // Under Locator.MoreW an extra 10.24 key is added, matching a 1024-pixel height at
        // orthographic size 100.
        if (Locator.MoreW)
        {
            fontForSizeDictionary[10.24f] = FixedSysFourteen;
            smallFontForSizeDictionary[10.24f] = FixedSysExtraSmall;
        }

        fontForSizeDictionary[7.200007f] = DroidFont;
        smallFontForSizeDictionary[7.200007f] = ProggySquare;

        fontForSizeDictionary[8.100001f] = NineSixty;
        smallFontForSizeDictionary[8.100001f] = ProggySquare;

        fontForSizeDictionary[8.999983f] = BiggyFont;
        smallFontForSizeDictionary[8.999983f] = FixedSysExtraSmall;


        fontForSizeDictionary[11.999996f] = EvenBiggier;
        smallFontForSizeDictionary[11.999996f] = FixedSysExtraSmall;


        fontForSizeDictionary[10.800001f] = FixedSysFourteen;
        smallFontForSizeDictionary[10.800001f] = FixedSysExtraSmall;

        fontForSizeDictionary[11.249997f] = RegularSix;
        smallFontForSizeDictionary[11.249997f] = FixedSysExtraSmall;


        fontForSizeDictionary[18.140627f] = FixedSysSixtyFour;
        smallFontForSizeDictionary[18.140627f] = FixedSysFourteen;

        fontForSizeDictionary[16.200003f] = FixedSysSixtyFour;
        smallFontForSizeDictionary[16.200003f] = FixedSysFourteen;

        fontIdealOrtho[FourteenBorderCollected] = 100f;
        fontIdealHeight[FourteenBorderCollected] = 960;


        fontIdealOrtho[FixedSysFourteen] = 100f;
        fontIdealHeight[FixedSysFourteen] = 960;

        fontIdealOrtho[DroidFont] = 111.11f;
        fontIdealHeight[DroidFont] = 800;

        fontIdealOrtho[NineSixty] = 118.5185f;
        fontIdealHeight[NineSixty] = 960;

        fontIdealOrtho[BiggyFont] = 113.778f;
        fontIdealHeight[BiggyFont] = 1024;

        fontIdealOrtho[EvenBiggier] = 106.6667f;
        fontIdealHeight[EvenBiggier] = 1280;


        fontIdealOrtho[CollectedExtraSmall] = 100f;
        fontIdealHeight[CollectedExtraSmall] = 960;

        fontIdealOrtho[FixedSysExtraSmall] = 100;
        fontIdealHeight[FixedSysExtraSmall] = 960;

        fontIdealOrtho[ProggySquare] = 111.111f;
        fontIdealHeight[ProggySquare] = 800;


        fontIdealOrtho[DoublePixelBerry] = 100;
        fontIdealHeight[DoublePixelBerry] = 480;

        fontIdealOrtho[FixedSysSixtyFour] = 118.5185f;
        fontIdealHeight[FixedSysSixtyFour] = 1920;

        fontIdealOrtho[RegularSix] = 119.4667f;
        fontIdealHeight[RegularSix] = 1344;

        // Under Locator.MoreW, FixedSysFourteen's ideal height becomes 1024 instead of 960.
        // FixedSysExtraSmall is set to the same values it already holds.
        if (Locator.MoreW)
        {
            fontIdealOrtho[FixedSysFourteen] = 100f;
            fontIdealHeight[FixedSysFourteen] = 1024;


          
            fontIdealOrtho[FixedSysExtraSmall] = 100;
            fontIdealHeight[FixedSysExtraSmall] = 960;

        }


        int heightToUse = Helpers.GetScreenHeight();
        Debug.Log("DEFAILT: " + heightToUse);
        // Example: a 960-pixel screen with orthographic size 100 gives 9.6, exactly the 9.6 key.
        // An orthographic size of 0 makes this infinite, so no distance is below 9999 and the
        // defaults stay.
        float camHeight = (heightToUse) / (Camera.main.orthographicSize);

        // Starting values: any key closer than 9999 replaces them. The comparison is strict, so on
        // a tie the entry enumerated first is kept.
        tk2dFont selectedToUse = FourteenBorderCollected;
        float fontClosenessToUse = 9999f;
        float finalKey = 9999f;

        foreach (KeyValuePair<float, tk2dFont> entry in fontForSizeDictionary)
        {

            float currentFontCloseness = Mathf.Abs((entry.Key) - (camHeight));
            if (currentFontCloseness < fontClosenessToUse)
            {
                selectedToUse = entry.Value;

                finalKey = entry.Key;
                fontClosenessToUse = currentFontCloseness;

            }

        }
        // A distance under 0.2 counts as an exact match, so the font is rebuilt for the current
        // camera and screen rather than for its ideal values.
        bool requireExactForward = fontClosenessToUse < 0.2f;
        tk2dFont smallerToUse = CollectedExtraSmall;
        float smallerClosenessToUse = 9999;
        foreach (KeyValuePair<float, tk2dFont> entry in smallFontForSizeDictionary)
        {

            float currentSmallFontCloseness = Mathf.Abs((entry.Key) - (camHeight));
            if (currentSmallFontCloseness < smallerClosenessToUse)
            {
                smallerToUse = entry.Value;
                smallerClosenessToUse = currentSmallFontCloseness;

            }

        }


        bool requireSmallExactForward = smallerClosenessToUse < 0.2f;

        FontToUse = selectedToUse;
        // Example: a 1080-pixel screen at orthographic size 100 gives 10.8, which selects
        // FixedSysFourteen through this key and sets the flag.
        if (FontToUse == FixedSysFourteen && finalKey == 10.800001f)
        {
            SeventTwentyException = true;
        }
        SmallFontToUse = smallerToUse;

        // For these three heights the texture keeps point filtering even when the font is
        // committed at its ideal values.
        bool specialHight = Helpers.GetScreenHeight() == 2208 || Helpers.GetScreenHeight() == 1920 || Helpers.GetScreenHeight() == 1344;



        // The default FourteenBorderCollected is never reconfigured here, even when a size key
        // chose it, so it keeps its existing settings.
        if (selectedToUse != FourteenBorderCollected)
        {
            if (requireExactForward)
            {

                selectedToUse.targetOrthoSize = Camera.main.orthographicSize;
                selectedToUse.targetHeight = Helpers.GetScreenHeight();
                selectedToUse.material.mainTexture.filterMode = FilterMode.Point;
              
                selectedToUse.CommitChanges();

                Debug.Log("Committing Exact...");
            }
            else
            {

                // Every font placed in the size tables has an ideal entry above, so this lookup
                // finds a value.
                selectedToUse.targetOrthoSize = fontIdealOrtho[selectedToUse];
                selectedToUse.targetHeight = Convert.ToInt32(fontIdealHeight[selectedToUse]);
                selectedToUse.material.mainTexture.filterMode = FilterMode.Bilinear;
                if (specialHight)
                {
                    selectedToUse.material.mainTexture.filterMode = FilterMode.Point;
                }
             
                selectedToUse.CommitChanges();
                Debug.Log("Committing Closest...");
            }

        }

        // CollectedExtraSmall, the small default, is likewise left as it is.
        if (smallerToUse != CollectedExtraSmall)
        {
            if (requireSmallExactForward)
            {
                smallerToUse.targetOrthoSize = Camera.main.orthographicSize;
                smallerToUse.material.mainTexture.filterMode = FilterMode.Point;
                smallerToUse.targetHeight = Helpers.GetScreenHeight();
              
                smallerToUse.CommitChanges();
                Debug.Log("Committing Small Exact...");
            }
            else
            {
                smallerToUse.targetOrthoSize = fontIdealOrtho[smallerToUse];
                smallerToUse.targetHeight = Convert.ToInt32(fontIdealHeight[smallerToUse]);
                smallerToUse.material.mainTexture.filterMode = FilterMode.Bilinear;
                if (specialHight)
                {
                    smallerToUse.material.mainTexture.filterMode = FilterMode.Point;
                }
             
                smallerToUse.CommitChanges();
                Debug.Log("Committing Small Closest...");
            }
        }

        // Example: 1080 high by 1920 wide gives 0.5625, below 1.5, so the override applies. 1920
        // high by 1080 wide gives about 1.78 and keeps the earlier choice.
        float heightRatio = Helpers.GetScreenHeight()*1f/(Helpers.GetScreenWidth()*1f);

        float olderRation = 1.5f;

        if (heightRatio < olderRation)
        {
            FilterMode modeToUse = FilterMode.Bilinear;
            // Bilinear filtering in fullscreen, point filtering in a window.
            if (!SerialisationHelper.GetFullScreen())
            {
                modeToUse = FilterMode.Point;
            }

            Debug.Log("MoreW OG is ");
            // This replaces FontToUse and SmallFontToUse but leaves SeventTwentyException as set
            // above.
            FontToUse = FixedSysFourteen;
            FontToUse.material.mainTexture.filterMode = modeToUse;
            FontToUse.targetOrthoSize = 100f;
            FontToUse.targetHeight = 960;
       
            FontToUse.CommitChanges();

            SmallFontToUse = FixedSysExtraSmall;
            SmallFontToUse.material.mainTexture.filterMode = modeToUse;
            SmallFontToUse.targetOrthoSize = 100f;
            SmallFontToUse.targetHeight = 960;
         
            SmallFontToUse.CommitChanges();
        }
    }

    internal void RebuildFontsForHeight()
    {

    }
}
