/*
 * Moves this object, in Start, to the local position set for whichever aspect HomePositionLoader
 * chose, so one layout can serve several screen shapes.
 */
using UnityEngine;

public class HomePositionSwitcher : MonoBehaviour
{
    public Vector3 ThreeToTwoPosition;
    public Vector3 SixteenToNinePosition;
    public Vector3 FiveToThreePosition;
    public Vector3 SeventeenToTenPosition;
    public Vector3 EightToFivePosition;
    // Use this for initialization
    void Start()
    {
        HomePositionLoader loader = HomePositionLoader.Get();
        float toSwitch = loader.ClosestAspect;

        // Exact float comparison works because ClosestAspect is copied from these same fields; if
        // no branch matches, the position set in the scene is kept, and if two fields share a
        // value the later branch wins.
        if (toSwitch == loader.ThreeToTwo)
        {
            transform.localPosition = ThreeToTwoPosition;
        }

        if (toSwitch == loader.SixteenToNine)
        {
            transform.localPosition = SixteenToNinePosition;
        }

        if (toSwitch == loader.FiveToThree)
        {
            transform.localPosition = FiveToThreePosition;
        }

        if (toSwitch == loader.SeventeenToTen)
        {
            transform.localPosition = SeventeenToTenPosition;
        }

      
        if (toSwitch == loader.EightToFive)
        {
            transform.localPosition = EightToFivePosition;
        }
    }

    // Update is called once per frame
    void Update()
    {
    }
}
