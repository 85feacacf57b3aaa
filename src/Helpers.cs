using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;

public static class Helpers
{
    // Eases from start to end along the first quarter of a sine wave (slow start, fast finish).
    public static float EaseInSine(float start, float end, float value)
    {
        end -= start;
        return -end * Mathf.Cos(value * (Mathf.PI / 2f)) + end + start;
    }

    // Screen size in pixels.
    public static int GetScreenWidth()
    {
        return Screen.width;
    }

    public static int GetScreenHeight()
    {
        return Screen.height;
    }

    // Snaps a placement to quarter units so sprites don't shimmer between pixels.
    public static Vector3 RoundPlacementFour(Vector3 position)
    {
        return new Vector3(RoundFour(position.x), RoundFour(position.y), RoundFour(position.z));
    }

    private static float RoundFour(float value)
    {
        return Mathf.Round(value * 4f) / 4f;
    }

    // A cumulative chart from weights keyed by outcome: each outcome is filed under the running
    // total of weights up to and including it.
    public static Dictionary<int, T> GenerateRollChart<T>(Dictionary<T, int> weights)
    {
        Dictionary<int, T> chart = new Dictionary<int, T>();
        int total = 0;
        foreach (KeyValuePair<T, int> weight in weights)
        {
            if (weight.Value <= 0)
            {
                continue;
            }
            total += weight.Value;
            chart.Add(total, weight.Key);
        }
        return chart;
    }

    // The same, with the weights as keys (weight -> outcome).
    public static Dictionary<int, T> GenerateRollChart<T>(Dictionary<int, T> weightedOutcomes)
    {
        Dictionary<int, T> chart = new Dictionary<int, T>();
        int total = 0;
        foreach (KeyValuePair<int, T> weighted in weightedOutcomes)
        {
            if (weighted.Key <= 0)
            {
                continue;
            }
            total += weighted.Key;
            chart.Add(total, weighted.Value);
        }
        return chart;
    }

    // Rolls against a cumulative chart: the first outcome whose running total is above the roll.
    public static T RollValueByChart<T>(Dictionary<int, T> chart)
    {
        int total = chart.Keys.Max();
        int roll = Random.Range(0, total);
        foreach (KeyValuePair<int, T> entry in chart.OrderBy(pair => pair.Key))
        {
            if (roll < entry.Key)
            {
                return entry.Value;
            }
        }
        return default(T);
    }

    // Word-wraps text into lines of at most maxLineLength characters (a longer word gets a line
    // of its own).
    public static string SplitText(string text, int maxLineLength)
    {
        StringBuilder result = new StringBuilder();
        StringBuilder line = new StringBuilder();
        foreach (string word in text.Split(new char[] { ' ', '\n' }, System.StringSplitOptions.RemoveEmptyEntries))
        {
            if (line.Length > 0 && line.Length + 1 + word.Length > maxLineLength)
            {
                result.Append(line).Append('\n');
                line.Length = 0;
            }
            if (line.Length > 0)
            {
                line.Append(' ');
            }
            line.Append(word);
        }
        result.Append(line);
        return result.ToString();
    }

    // Puts the object in the middle of what the camera sees, keeping its depth.
    public static void CenterOnScreen(GameObject toCenter, Camera camera)
    {
        Vector3 cameraPosition = camera.transform.position;
        toCenter.transform.position = new Vector3(cameraPosition.x, cameraPosition.y, toCenter.transform.position.z);
    }
}
