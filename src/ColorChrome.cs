using UnityEngine;

public class ColorChrome : MonoBehaviour
{
    public tk2dSprite[] chromeSprites;

    public Color progressColor = new Color(0.75f, 0.85f, 1f);
    public Color engagedColor = new Color(1f, 0.8f, 0.55f);
    public Color completeColor = Color.white;
    public Color boostColor = new Color(0.4f, 1f, 0.4f);
    public Color damageColor = new Color(1f, 0.4f, 0.4f);
    public float flashTime = 0.5f;

    private Color baseColor;
    private Color flashColor;
    private float flashRemaining;

    void Awake()
    {
        baseColor = progressColor;
        ApplyColor(baseColor);
    }

    void Update()
    {
        if (flashRemaining <= 0)
        {
            return;
        }

        flashRemaining = Mathf.Max(0, flashRemaining - Time.deltaTime);
        ApplyColor(Color.Lerp(baseColor, flashColor, flashRemaining / flashTime));
    }

    public void DoBoost()
    {
        Flash(boostColor);
    }

    public void DoDamage()
    {
        Flash(damageColor);
    }

    public void LevelComplete()
    {
        SetBase(completeColor);
    }

    public void SetEngaged()
    {
        SetBase(engagedColor);
    }

    public void SetProgress()
    {
        SetBase(progressColor);
    }

    private void Flash(Color color)
    {
        flashColor = color;
        flashRemaining = flashTime;
        ApplyColor(flashColor);
    }

    private void SetBase(Color color)
    {
        baseColor = color;
        if (flashRemaining <= 0)
        {
            ApplyColor(baseColor);
        }
    }

    private void ApplyColor(Color color)
    {
        foreach (tk2dSprite sprite in chromeSprites)
        {
            sprite.color = color;
        }
    }
}
