using System;
using System.Collections;
using UnityEngine;

public class ShakeController : MonoBehaviour
{
    public float shakeFrequency = 12f;

    private bool shaking;
    private Vector3 homePosition;
    private Vector3 shakeDirection;
    private float shakeIntensity;
    private float shakeTime;
    private float shakeElapsed;
    private bool shakeDirectional;
    private Action shakeCallback;

    private int frictionRequest;
    private float frictionTimeScale = 1f;

    // directional: swing back and forth along direction; otherwise jitter each axis by direction's size
    public void RequestShake(Vector3 direction, float intensity, float time, bool directional, Action callback = null)
    {
        if (shaking)
        {
            EndShake();
        }

        homePosition = transform.localPosition;
        shaking = true;
        shakeDirection = direction;
        shakeIntensity = intensity;
        shakeTime = time;
        shakeElapsed = 0;
        shakeDirectional = directional;
        shakeCallback = callback;
    }

    void Update()
    {
        if (!shaking)
        {
            return;
        }

        shakeElapsed += Time.deltaTime;
        if (shakeElapsed >= shakeTime)
        {
            EndShake();
            return;
        }

        float strength = shakeIntensity * (1f - shakeElapsed / shakeTime);
        Vector3 offset;
        if (shakeDirectional)
        {
            offset = shakeDirection * (strength * Mathf.Sin(shakeElapsed * shakeFrequency * 2f * Mathf.PI));
        }
        else
        {
            offset = new Vector3(UnityEngine.Random.Range(-1f, 1f) * shakeDirection.x, UnityEngine.Random.Range(-1f, 1f) * shakeDirection.y, 0) * strength;
        }
        offset.z = 0;
        transform.localPosition = homePosition + offset;
    }

    private void EndShake()
    {
        shaking = false;
        transform.localPosition = homePosition;
        Action callback = shakeCallback;
        shakeCallback = null;
        if (callback != null)
        {
            callback();
        }
    }

    // Hit-stop: time sticks at stickScale, eases to frictionScale, holds, eases back to normal,
    // then runs at catchUpScale for a moment to give back some of the lost time. Times are real seconds.
    public void RequestStickyFriction(float stickScale, float stickTime, float toFrictionTime, float frictionScale, float frictionTime,
                                      float toNormalTime, float normalTime, float catchUpScale, float catchUpTime, float toEndTime)
    {
        frictionRequest++;
        StartCoroutine(DoStickyFriction(frictionRequest, stickScale, stickTime, toFrictionTime, frictionScale, frictionTime,
                                        toNormalTime, normalTime, catchUpScale, catchUpTime, toEndTime));
    }

    IEnumerator DoStickyFriction(int request, float stickScale, float stickTime, float toFrictionTime, float frictionScale, float frictionTime,
                                 float toNormalTime, float normalTime, float catchUpScale, float catchUpTime, float toEndTime)
    {
        if (Time.timeScale == 0 && frictionTimeScale != 0)
        {
            yield break;
        }

        float[] fromScales = { stickScale, stickScale, frictionScale, frictionScale, 1f, catchUpScale, catchUpScale };
        float[] toScales = { stickScale, frictionScale, frictionScale, 1f, 1f, catchUpScale, 1f };
        float[] times = { stickTime, toFrictionTime, frictionTime, toNormalTime, normalTime, catchUpTime, toEndTime };

        for (int i = 0; i < times.Length; i++)
        {
            float start = Time.realtimeSinceStartup;
            float elapsed = 0;
            do
            {
                float t = times[i] > 0 ? Mathf.Clamp01(elapsed / times[i]) : 1f;
                frictionTimeScale = Mathf.Lerp(fromScales[i], toScales[i], t);
                Time.timeScale = frictionTimeScale;
                yield return null;

                // a newer request or a pause (someone else set the time scale) takes over
                if (request != frictionRequest || Time.timeScale != frictionTimeScale)
                {
                    yield break;
                }
                elapsed = Time.realtimeSinceStartup - start;
            }
            while (elapsed < times[i]);
        }

        frictionTimeScale = 1f;
        Time.timeScale = 1f;
    }

    void OnDestroy()
    {
        if (frictionTimeScale != 1f && Time.timeScale == frictionTimeScale)
        {
            Time.timeScale = 1f;
        }
    }
}
