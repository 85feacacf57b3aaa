using UnityEngine;

public class FadeText : MonoBehaviour
{
    public tk2dTextMesh textToFade;
    public float fadeDuration = 0.2f;

    private Color startTop;
    private Color startBottom;
    private float elapsed;

    void Start()
    {
        startTop = textToFade.color;
        startBottom = textToFade.color2;
    }

    void Update()
    {
        elapsed += Time.deltaTime;
        float fade = 1f - Mathf.Clamp01(elapsed / fadeDuration);
        textToFade.color = new Color(startTop.r, startTop.g, startTop.b, startTop.a * fade);
        textToFade.color2 = new Color(startBottom.r, startBottom.g, startBottom.b, startBottom.a * fade);
        textToFade.Commit();
        if (elapsed >= fadeDuration)
        {
            Destroy(this);
        }
    }
}
