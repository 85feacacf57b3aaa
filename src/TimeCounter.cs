/*
 * Plays the start countdown. Three staggered tweens each fade and shrink the text from 1 to 0 over
 * 0.6 seconds, starting at 0, 0.8 and 1.6 seconds, and the second and third switch the text to "2"
 * and "1" as they begin. When the last tween finishes, a coroutine shows a large "GO!" that
 * alternates green and yellow while one more fade runs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TimeCounter : MonoBehaviour {

    private const float fadeAwayTime = 0.6f;

    public tk2dTextMesh startCountdown;

	// Use this for initialization
	private void Start ()
	{
        // The first tween has no onstart, so it fades whatever text the mesh already holds.
        iTween.ValueTo(gameObject, iTween.Hash("from", 1f, "to", 0f, "time", fadeAwayTime, "delay", 0f, "onupdatetarget", gameObject, "onupdate", "FadeAway",
    "easetype", iTween.EaseType.easeInExpo));
        iTween.ValueTo(gameObject, iTween.Hash("from", 1f, "to", 0f, "time", fadeAwayTime, "delay", 0.8f, "onupdatetarget", gameObject, "onupdate", "FadeAway",
    "onstart", "StartTwo", "onstarttarget", gameObject, "easetype", iTween.EaseType.easeInExpo));
        iTween.ValueTo(gameObject, iTween.Hash("from", 1f, "to", 0f, "time", fadeAwayTime, "delay", 1.6f, "onupdatetarget", gameObject, "onupdate", "FadeAway",
    "onstart", "StartOne", "onstarttarget", gameObject, "easetype", iTween.EaseType.easeInExpo, "oncomplete", "OneComplete", "oncompletetarget", gameObject));
    }

    public void StartTwo() {
        startCountdown.SetText("2");
    }

    public void StartOne() {
        startCountdown.SetText("1");
    }

    public void OneComplete() {
        StartCoroutine(FlashGo());
    }

    IEnumerator FlashGo() {
        yield return new WaitForSeconds(0.1f);
        startCountdown.scale = Vector3.one*4f;
        startCountdown.color = Color.green;
        startCountdown.text = "GO!";

        // The flashing loop stops 0.4 seconds of real time after "GO!" appears.
        float endTime = Time.realtimeSinceStartup + 0.4f;
        bool flashUp = false;
        iTween.ValueTo(gameObject, iTween.Hash("from", 1f, "to", 0f, "time", 0.4f, "delay", 0.1f, "onupdatetarget", gameObject, "onupdate", "FadeAway",
    "easetype", iTween.EaseType.easeInExpo));
        while (Time.realtimeSinceStartup < endTime) {
            if(flashUp)  {
                startCountdown.color = Color.green;
            }
            else
            {
                startCountdown.color = Color.yellow;
            }
            flashUp = !flashUp;
            startCountdown.Commit();

            // The colour swaps every 0.03 seconds, so roughly 13 swaps fit into the 0.4 second
            // window.
            yield return new WaitForSeconds(0.03f);
        }
    }

    /// <summary>
    /// Called by the tweens with a value running from 1 to 0. It sets the alpha of both gradient
    /// colours and sets the scale to four times the value, so at 0.5 the text is half transparent
    /// and scaled by 2.
    /// </summary>
    public void FadeAway(float newFade)
    {
        Color start = startCountdown.color;
        Color end = startCountdown.color2;
        start.a = newFade;
        end.a = newFade;
        startCountdown.color = start;
        startCountdown.color2 = end;
        startCountdown.scale = Vector3.one*newFade*4f;
        startCountdown.Commit();
    }
}
