using UnityEngine;

public class CompletionBar : MonoBehaviour
{
    public tk2dSprite _fillSprite;

    private Vector3 fullScale;
    private float minValue;
    private float maxValue = 1f;
    private float currentValue;

    void Awake()
    {
        fullScale = _fillSprite.scale;
    }

    public float MinValue
    {
        get { return minValue; }
        set { minValue = value; UpdateFill(); }
    }

    public float MaxValue
    {
        get { return maxValue; }
        set { maxValue = value; UpdateFill(); }
    }

    public float CurrentValue
    {
        get { return currentValue; }
        set { currentValue = value; UpdateFill(); }
    }

    private void UpdateFill()
    {
        float fraction = Mathf.Clamp01((currentValue - minValue) / (maxValue - minValue));
        _fillSprite.scale = new Vector3(fullScale.x * fraction, fullScale.y, fullScale.z);
    }
}
