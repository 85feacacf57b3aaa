using UnityEngine;

public class MobHealthBar : MonoBehaviour
{
    public tk2dSprite _healthSprite;

    private Vector3 fullScale;

    public void init()
    {
        fullScale = _healthSprite.scale;
    }

    public void SetHealth(int current, int max)
    {
        float fraction = Mathf.Clamp01((float)current / max);
        _healthSprite.scale = new Vector3(fullScale.x * fraction, fullScale.y, fullScale.z);
    }
}
