/*
 * Swaps the tk2d sprite, in Start, to the sprite name set for whichever aspect HomePositionLoader
 * chose, so each screen shape can show its own artwork.
 */
using UnityEngine;

public class HomeSpriteSwitcher : MonoBehaviour
{
    public string ThreeToTwoName;
    public string SixteenToNineName;
    public string FiveToThreeName;
    public string SeventeenToTenName;
    public string EightToFiveName;
    public tk2dSprite spriteToSwitch;

    // Use this for initialization
    void Start()
    {
        HomePositionLoader loader = HomePositionLoader.Get();
        var toSwitch = loader.ClosestAspect;

        // Relies on the loader's Awake having set ClosestAspect before this Start; the exact
        // comparison holds because the value is one of these fields, and an unmatched value leaves
        // the sprite unchanged.
        if (toSwitch == loader.ThreeToTwo)
        {
            spriteToSwitch.SetSpriteTo(ThreeToTwoName);
        }

        if (toSwitch == loader.SixteenToNine)
        {
            spriteToSwitch.SetSpriteTo(SixteenToNineName);
        }

        if (toSwitch == loader.FiveToThree)
        {
            spriteToSwitch.SetSpriteTo(FiveToThreeName);
        }

        if (toSwitch == loader.SeventeenToTen)
        {
            spriteToSwitch.SetSpriteTo(SeventeenToTenName);
        }


        if (toSwitch == loader.EightToFive)
        {
            spriteToSwitch.SetSpriteTo(EightToFiveName);
        }
    }

    // Update is called once per frame
    void Update()
    {
    }
}
