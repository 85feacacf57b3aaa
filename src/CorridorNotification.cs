using System.Collections;
using UnityEngine;

public class CorridorNotification : MonoBehaviour
{
    public tk2dTextMesh _text;
    public float riseAmount = 15f;
    public float riseTime = 1f;
    public float fadeTime = 0.5f;

    public void Go(string text, int gold, int wood, int stone, int exp, int score)
    {
        string shown = text;
        shown = AddLine(shown, gold, "Gold");
        shown = AddLine(shown, wood, "Wood");
        shown = AddLine(shown, stone, "Stone");
        shown = AddLine(shown, exp, "Exp");
        shown = AddLine(shown, score, "Score");
        if (shown == string.Empty)
        {
            // nothing to count: the callers send this when an item was found
            shown = "Item Found!";
        }

        _text.SetText(shown);
        iTween.MoveBy(gameObject, iTween.Hash("y", riseAmount, "time", riseTime, "easetype", iTween.EaseType.easeOutCubic));
        StartCoroutine(FadeAway());
    }

    private static string AddLine(string shown, int amount, string what)
    {
        if (amount == 0)
        {
            return shown;
        }
        string line = "+" + amount + " " + what;
        return shown == string.Empty ? line : shown + "\n" + line;
    }

    IEnumerator FadeAway()
    {
        yield return new WaitForSeconds(riseTime);

        FadeText fade = gameObject.AddComponent<FadeText>();
        fade.textToFade = _text;
        fade.fadeDuration = fadeTime;
        Destroy(gameObject, fadeTime);
    }
}
