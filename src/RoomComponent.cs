/*
 * Base for things placed in a room. Subclasses implement activation, reaction to block matches and
 * skipping, and call FireComponentFinished when done, which raises ComponentFinished with null
 * event args.
 */
using System;
using UnityEngine;

public abstract class RoomComponent : MonoBehaviour
{
    public event EventHandler ComponentFinished;

    protected void FireComponentFinished()
    {
        if (ComponentFinished != null)
        {
            ComponentFinished(this, null);
        }
    }

    public abstract void Activate();

    public bool Handled;
    public CorridorNotification _corridorNotificationPrefab;

    internal void DoUpdate()
    {

    }

    public abstract void NotifyMatch(BlockType blockType, int count, MatchSource source);

    public abstract void Skip();

    /// <summary>
    /// Replaces the digits 1 to 4 with a letter from R, G, B, Y and P, one roll per digit, so every
    /// 1 gets the same letter: "1-2-1" might become "G-Y-G". The integer Range upper bound of 5 is
    /// exclusive.
    /// </summary>
    public string ToRandomColor(string placeHolderString)
    {
        string[] colorNames = new[]{"R", "G", "B", "Y", "P"};

        string randomColor = colorNames[UnityEngine.Random.Range(0, 5)];
        string randomColor2 = colorNames[UnityEngine.Random.Range(0, 5)];
        string randomColor3 = colorNames[UnityEngine.Random.Range(0, 5)];
        string randomColor4 = colorNames[UnityEngine.Random.Range(0, 5)];

        var replacedB4 = placeHolderString.Replace("1", randomColor);
        replacedB4 = replacedB4.Replace("2", randomColor2);
        replacedB4 = replacedB4.Replace("3", randomColor3);
        replacedB4 = replacedB4.Replace("4", randomColor4);
        return replacedB4;
    }
}
