/*
 * Shows a floating damage number with an optional colored special-effect label, and can then rise,
 * fade and destroy itself. Go sets the number and chooses the label's text, colors and scale punch
 * from the effect. When animateUp is set, Start begins an upward move and a delayed tween from 1
 * to 0. That tween calls FadeAway on each update and KillAnimation when it ends. FadeAway writes
 * the alpha into both colors of both text meshes and uses the current counter to skip most
 * updates.
 */
using System;
using UnityEngine;

public class DamageNotification : MonoBehaviour {
    public tk2dTextMesh _damageText;
    public tk2dTextMesh _specialEffectText;
    public bool animateUp = false;
    public float raiseAmount;
    public float raiseSpeed;
    public float raiseTime;
    public float fadeAwayTime;
    public float fadeAwayDelay;
    private bool go = false;
    public string WithText;
    private int current = 0;
    /// <summary>
    /// Intermediate fade values reach the meshes only when current has reached this count, so with
    /// 3, one update in four is applied.
    /// </summary>
    private int everyOther = 3;
    public void Go(int damage, AttackSpecialEffect effect)
    {
        _damageText.SetText(damage);
        DoSpecialEffect(effect);
    }

    private void DoSpecialEffect(AttackSpecialEffect effect)
    {
        switch (effect)
        {
            case AttackSpecialEffect.None:
                {
                    _specialEffectText.gameObject.active = false;
                    break;
                }
            case AttackSpecialEffect.CriticalHit:
                {
                    _specialEffectText.gameObject.active = true;
                    _specialEffectText.text = "Critical!";
                    _specialEffectText.color = new Color(255f / 255f, 122f / 255f, 122f / 255f);
                    _specialEffectText.color2 = new Color(153f / 255f, 41f / 255f, 41f / 255f);
                    _specialEffectText.Commit();
                    PopSpecial();
                    break;
                }
            case AttackSpecialEffect.Freeze:
                {
                    _specialEffectText.gameObject.active = true;
                    _specialEffectText.text = "Freeze!";
                    _specialEffectText.color =new Color (70f/255f, 100f/255f,255f/255f);
                    _specialEffectText.color2 = new Color(46f / 255f, 41f / 255f, 150f / 255f);
                    _specialEffectText.Commit();
                    PopSpecial();
                    break;
                }
            case AttackSpecialEffect.Poison:
                {
                    _specialEffectText.gameObject.active = true;
                    _specialEffectText.text = "Poision!";
                    _specialEffectText.color = new Color(70f/255f,255/255f,70f/255f);
                    _specialEffectText.color2 = new Color(46f / 255f, 150f / 255f, 46f / 255f);
                    _specialEffectText.Commit();
                    PopSpecial();
                    break;
                }
            default:
                {
                    // Any effect value without its own case here throws, so a new
                    // AttackSpecialEffect member needs a matching case.
                    throw new ArgumentOutOfRangeException("effect");
                }
        }
    }

    private void PopSpecial()
    {
        iTween.PunchScale(_specialEffectText.gameObject, iTween.Hash("amount", Vector3.one * 0.6f, "time", 0.8f));
    }

    private void Start()
    {
        if (animateUp)
        {
            DoAnimate();
        }
    }

    private void DoAnimate()
    {
        iTween.MoveBy(gameObject, iTween.Hash("amount", Vector3.up * raiseAmount, "time", raiseSpeed, "easeType", iTween.EaseType.easeOutCubic));
        // iTween finds the update and completion handlers by name, so FadeAway and KillAnimation
        // must stay public and keep these names. Fading begins only after fadeAwayDelay seconds.
        iTween.ValueTo(gameObject, iTween.Hash("from", 1f, "to", 0f, "time", fadeAwayTime, "delay", fadeAwayDelay, "onupdatetarget", gameObject, "onupdate", "FadeAway", "easetype", iTween.EaseType.easeOutCubic, "oncomplete", "KillAnimation", "oncompletetarget", gameObject));
    }

  
    public void FadeAway(float newFade)
    {
        // On low quality the alpha never changes, so the text stays opaque until KillAnimation
        // destroys the object.
        if (CameraLoader.Get().IsLowQuality())
        {
            return;
        }
        // For example, calls with 0.9, 0.8 and 0.7 raise current to 1, 2 and 3 and then return.
        // The next call finds current equal to everyOther and applies its value. The end values 0
        // and 1 always pass, so the final alpha is always applied.
        if (newFade != 0 && newFade != 1 && current != everyOther)
        {   
            current++;
            return;
        }
        current = 0;
        // Color is a struct, so each color is copied, given the new alpha and assigned back before
        // Commit.
        Color damageColor = _damageText.color;
        Color damageColor2 = _damageText.color2;
        Color specialColor = _specialEffectText.color;
        Color specialColor2 = _specialEffectText.color2;
        damageColor.a = newFade;
        damageColor2.a = newFade;
        specialColor.a = newFade;
        specialColor2.a = newFade;

        _damageText.color = damageColor;
        _damageText.color2 = damageColor2;
        _specialEffectText.color = specialColor;
        _specialEffectText.color2 = specialColor2;

        _damageText.Commit();
        _specialEffectText.Commit();
    }

    public void KillAnimation()
    {
        Destroy(gameObject);
    }
}
