using System;
using UnityEngine;

public class FlashingText : MonoBehaviour
{
    public tk2dTextMesh meshToFlash;

    public Color startBaseColor;
    public Color startBottomBaseColor;
    public Color startSecondColor;
    public Color startBottomSecondColor;
    public Color endBaseColor;
    public Color endBottomBaseColor;
    public Color endSecondColor;
    public Color endBottomSecondColor;

    public float flashInterval = 0.1f;
    public float flashDuration = 0.5f;
    public Action callback;

    private float elapsed;

    void Update()
    {
        elapsed += Time.deltaTime;
        if (elapsed >= flashDuration)
        {
            SetColors(endBaseColor, endBottomBaseColor);
            if (callback != null)
            {
                callback();
            }
            Destroy(this);
            return;
        }

        float t = elapsed / flashDuration;
        if (Mathf.FloorToInt(elapsed / flashInterval) % 2 == 0)
        {
            SetColors(Color.Lerp(startBaseColor, endBaseColor, t), Color.Lerp(startBottomBaseColor, endBottomBaseColor, t));
        }
        else
        {
            SetColors(Color.Lerp(startSecondColor, endSecondColor, t), Color.Lerp(startBottomSecondColor, endBottomSecondColor, t));
        }
    }

    private void SetColors(Color top, Color bottom)
    {
        meshToFlash.color = top;
        meshToFlash.color2 = bottom;
        meshToFlash.Commit();
    }
}
