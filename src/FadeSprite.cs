using UnityEngine;

public class FadeSprite : MonoBehaviour
{
    public tk2dSprite spriteToFade;
    public float fadeDuration = 0.2f;

    private Color startColor;
    private float elapsed;

    void Start()
    {
        startColor = spriteToFade.color;
    }

    void Update()
    {
        elapsed += Time.deltaTime;
        float alpha = startColor.a * (1f - Mathf.Clamp01(elapsed / fadeDuration));
        spriteToFade.color = new Color(startColor.r, startColor.g, startColor.b, alpha);
        if (elapsed >= fadeDuration)
        {
            Destroy(this);
        }
    }
}
