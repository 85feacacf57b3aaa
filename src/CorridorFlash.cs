using System.Collections;
using UnityEngine;

public class CorridorFlash : MonoBehaviour
{
    public tk2dSprite _sprite;
    public float targetAlpha = 1f;
    public float alphaTimeIn = 0.2f;
    public float alphaTimeOut = 0.5f;

    public void Go(Color flashColor)
    {
        StartCoroutine(DoFlash(flashColor));
    }

    IEnumerator DoFlash(Color flashColor)
    {
        float elapsed = 0;
        while (elapsed < alphaTimeIn)
        {
            SetAlpha(flashColor, targetAlpha * elapsed / alphaTimeIn);
            yield return null;
            elapsed += Time.deltaTime;
        }

        elapsed = 0;
        while (elapsed < alphaTimeOut)
        {
            SetAlpha(flashColor, targetAlpha * (1f - elapsed / alphaTimeOut));
            yield return null;
            elapsed += Time.deltaTime;
        }

        SetAlpha(flashColor, 0);
        Destroy(gameObject);
    }

    private void SetAlpha(Color flashColor, float alpha)
    {
        _sprite.color = new Color(flashColor.r, flashColor.g, flashColor.b, alpha);
    }
}
