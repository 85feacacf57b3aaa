using System.Collections;
using UnityEngine;

// A pointing-finger hint: hidden until told to Go, then it fades in, bobs for a while and
// fades out again; GoWithMovement slides it to a spot first.
public class FingerNotifier : MonoBehaviour
{
    public float fadeTime = 0.3f;
    public float showTime = 2.5f;
    public float bobHeight = 3f;
    public float bobsPerSecond = 1.5f;

    private Vector3 home;
    private bool showing;

    void Start()
    {
        SetAlpha(0f);
    }

    public void Go()
    {
        StopAllCoroutines();
        if (showing)
            transform.position = home;
        StartCoroutine(Show());
    }

    public void GoWithMovement(Vector3 target, float time)
    {
        SetAlpha(1f);
        iTween.MoveTo(gameObject, iTween.Hash(
            "position", target,
            "time", time,
            "easetype", iTween.EaseType.easeOutQuad,
            "oncomplete", "Go",
            "oncompletetarget", gameObject
            ));
    }

    IEnumerator Show()
    {
        home = transform.position;
        showing = true;
        float startAlpha = GetComponentInChildren<tk2dBaseSprite>().color.a;
        float shown = 0f;
        while (shown < showTime)
        {
            shown += Time.deltaTime;
            float fadeIn = Mathf.Clamp01(startAlpha + shown / fadeTime);
            float fadeOut = Mathf.Clamp01((showTime - shown) / fadeTime);
            SetAlpha(Mathf.Min(fadeIn, fadeOut));
            transform.position = home + Vector3.up * Mathf.Abs(Mathf.Sin(shown * bobsPerSecond * Mathf.PI)) * bobHeight;
            yield return null;
        }
        transform.position = home;
        showing = false;
        SetAlpha(0f);
    }

    private void SetAlpha(float alpha)
    {
        foreach (tk2dBaseSprite sprite in GetComponentsInChildren<tk2dBaseSprite>())
        {
            Color c = sprite.color;
            c.a = alpha;
            sprite.color = c;
        }
    }
}
