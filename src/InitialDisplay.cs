/*
 * Runs the first-launch title overlay: it types out a tap or click prompt, waits for a tap, fades
 * the overlay and then starts every finger hint. On later launches it only decides whether to cue
 * the overworld music and removes itself. The fade is driven by iTween calling DoFade and
 * FadeComplete by name, so those methods must stay public.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class InitialDisplay : MonoBehaviour
{
    public FingerTappable me;
    public tk2dTextMesh beingInstruction;
    public tk2dSprite backgroundImage, keyboardSprite, noSprite;
    public tk2dTextMesh keyboardText;
    public List<FingerNotifier> notifiers;
    public float standardWaitTime = 0.2f;
    // Use this for initialization
    void Start()
    {
        if (!SerialisationHelper.IsVeryFirstRun())
        {
            var levelScore = this.GetObjectOfType<LevelScoreToken>();
            // No LevelScoreToken means there is no score to check, so the music starts straight
            // away.
            if (levelScore == null)
            {
                Destroy(gameObject);
                OverworldJukebox.Get().Cue();
                return;
            }
            // Music is held back only when this score reached 10,000,000 and the previous one had
            // not; e.g. previous 9,500,000 with score 10,200,000 skips the cue, while a previous
            // 10,500,000 always cues.
            if (levelScore.PreviousScore >= 10000000 || levelScore.Score < 10000000)
            {
                OverworldJukebox.Get().Cue();
            }

            // Destroy takes effect at the end of the frame, so the return is what stops the rest
            // of Start.
            Destroy(gameObject);

            return;
        }

        gameObject.transform.position = new Vector3(0, 0, -20);

        if (!Locator.Portrait)
        {
            backgroundImage.transform.Translate(-6f, 20f, 0);
        }

        me.OnTap += me_OnTap;

        // The prompt wording follows the orientation: portrait says Tap, landscape says Click.
        if (Locator.Portrait)
        {
            StartCoroutine(TapToBegin());
        }
        else
        {
            StartCoroutine(ClickToBegin());
        }
    }

    /// <summary>
    /// Types the prompt one character per standardWaitTime; at 0.2 s the twelve steps take about
    /// 2.4 s, including the final wait.
    /// </summary>
    IEnumerator TapToBegin()
    {
        beingInstruction.SetText("T");
        yield return new WaitForSeconds(standardWaitTime);
        beingInstruction.SetText("Ta");
        yield return new WaitForSeconds(standardWaitTime);
        beingInstruction.SetText("Tap");
        yield return new WaitForSeconds(standardWaitTime);
        beingInstruction.SetText("Tap ");
        yield return new WaitForSeconds(standardWaitTime);
        beingInstruction.SetText("Tap T");
        yield return new WaitForSeconds(standardWaitTime);
        beingInstruction.SetText("Tap To");
        yield return new WaitForSeconds(standardWaitTime);
        beingInstruction.SetText("Tap To ");
        yield return new WaitForSeconds(standardWaitTime);
        beingInstruction.SetText("Tap To B");
        yield return new WaitForSeconds(standardWaitTime);
        beingInstruction.SetText("Tap To Be");
        yield return new WaitForSeconds(standardWaitTime);
        beingInstruction.SetText("Tap To Beg");
        yield return new WaitForSeconds(standardWaitTime);
        beingInstruction.SetText("Tap To Begi");
        yield return new WaitForSeconds(standardWaitTime);
        beingInstruction.SetText("Tap To Begin");
        yield return new WaitForSeconds(standardWaitTime);
    }

    IEnumerator ClickToBegin()
    {
        beingInstruction.SetText("C");
        yield return new WaitForSeconds(standardWaitTime);
        beingInstruction.SetText("Cl");
        yield return new WaitForSeconds(standardWaitTime);
        beingInstruction.SetText("Clic");
        yield return new WaitForSeconds(standardWaitTime);
        beingInstruction.SetText("Click");
        yield return new WaitForSeconds(standardWaitTime);
        beingInstruction.SetText("Click ");
        yield return new WaitForSeconds(standardWaitTime);
        beingInstruction.SetText("Click T");
        yield return new WaitForSeconds(standardWaitTime);
        beingInstruction.SetText("Click To");
        yield return new WaitForSeconds(standardWaitTime);
        beingInstruction.SetText("Click To ");
        yield return new WaitForSeconds(standardWaitTime);
        beingInstruction.SetText("Click To B");
        yield return new WaitForSeconds(standardWaitTime);
        beingInstruction.SetText("Click To Be");
        yield return new WaitForSeconds(standardWaitTime);
        beingInstruction.SetText("Click To Beg");
        yield return new WaitForSeconds(standardWaitTime);
        beingInstruction.SetText("Click To Begi");
        yield return new WaitForSeconds(standardWaitTime);
        beingInstruction.SetText("Click To Begin");
        yield return new WaitForSeconds(standardWaitTime);
    }

    private void me_OnTap(object sender, System.EventArgs e)
    {
        // Disabling the collider stops further taps from restarting the music cue and the fade.
        me.collider.enabled = false;
        OverworldJukebox.Get().Cue();
        // Tweens a value from 1 to 0 over 1 s on an ease-in cubic curve, passing each value to
        // DoFade and calling FadeComplete at the end.
        iTween.ValueTo(gameObject, iTween.Hash("from", 1f, "to", 0f,
                                               "time", 1f,
                                               "onupdatetarget", gameObject,
                                               "onupdate", "DoFade",
                                               "easetype", iTween.EaseType.easeInCubic,
                                               "oncomplete", "FadeComplete",
                                               "oncompletetarget", gameObject
                       ));
    }

    public void DoFade(float fade)
    {
        beingInstruction.color = new Color(1f, 1f, 1f, fade);
        beingInstruction.Commit();
        // The background fades as black while the text and keyboard elements fade as white, so any
        // tint they had is replaced.
        backgroundImage.color = new Color(0f, 0f, 0f, fade);

        // The keyboard sprite and text only take part in landscape.
        if (!Locator.Portrait)
        {
            keyboardSprite.color = new Color(1f, 1f, 1f, fade);
            noSprite.color = new Color(1f, 1f, 1f, fade);
            keyboardText.color = new Color(1f, 1f, 1f, fade);
            keyboardText.Commit();
        }
    }

    public void FadeComplete()
    {
        StartCoroutine(ShowFingers());
    }

    IEnumerator ShowFingers()
    {
        // Waits half a second after the fade, then calls Go on each FingerNotifier in list order.
        yield return new WaitForSeconds(.5f);
        foreach (var notifier in notifiers)
        {
            notifier.Go();
        }

    }

	// Update is called once per frame
	void Update () {
	
	}
}
