using System;
using UnityEngine;

// The white flash over a breaking tile: full on, fading out over alphaTime, then it tells
// the tile and goes back to the flash pool.
public class TileFlash : MonoBehaviour
{
    public float alphaTime = 0.2f;
    private Action onFlashed;

    public void Flash(Action callback)
    {
        onFlashed = callback;
        SetAlpha(1f);
        iTween.ValueTo(gameObject, iTween.Hash(
            "from", 1f,
            "to", 0f,
            "time", alphaTime,
            "onupdate", "SetAlpha",
            "onupdatetarget", gameObject,
            "oncomplete", "Flashed",
            "oncompletetarget", gameObject
            ));
    }

    public void SetAlpha(float alpha)
    {
        tk2dBaseSprite sprite = GetComponent<tk2dBaseSprite>();
        Color c = sprite.color;
        c.a = alpha;
        sprite.color = c;
    }

    public void Flashed()
    {
        onFlashed();
        ObjectBroker.Get().FlashPool.ReturnToPool(this);
    }
}
