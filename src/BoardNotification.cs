/*
 * A floating text popup on the board for chains, long matches, multi-matches and rewards. An
 * Initialise method sets the text and places the popup at the midpoint of the first and last
 * target tiles, or at a fixed spot for multi-strikes, on the notification z layer. Start then
 * parks it off-screen for 0.15 s, restores the position it had when Start ran, and runs three
 * iTween animations. These are a rise that destroys the object when it finishes, a scale-up and an
 * alpha fade.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;
using System.Linq;

public class BoardNotification : MonoBehaviour 
{
    public tk2dTextMesh _text;
    public tk2dTextMesh _rewardText;

    public float scaleFrom;
    public float scaleTo; 
    public float scaleTime; 
    public float scaleDelay; 
    public float raiseAmount; 
    public float raiseSpeed; 
    public float fadeAwayTime; 
    public float fadeAwayDelay;

    public Vector3 minPosition;
    public Vector3 maxPosition;

    /// <summary>
    /// Used by FadeAway to apply only every other intermediate fade step.
    /// </summary>
    int current = 0;
    int everyOther = 1;

    float delayTime = 0.15f;

    /// <summary>
    /// Shared by all notifications and subtracted from each one's z position.
    /// </summary>
    public static float zBoost = 0;

	void Start () 
    {
        StartCoroutine(DelayThenAnimate());
	}

    IEnumerator DelayThenAnimate()
    {
        Vector3 originalPosition = this.transform.position;
        // Parks the popup out of view during the delay, so it is not seen at its final spot before
        // animating.
        this.transform.position = new Vector3(0, 300, 0);
        
        yield return new WaitForSeconds(delayTime);

        this.transform.position = originalPosition;

        DoAnimate();

    }




    public void DoAnimate()
    {
        // Turns the scale factors into absolute scales relative to the text's current x scale. The
        // fields are overwritten, so calling DoAnimate again would compound them.
        scaleFrom = _text.scale.x*scaleFrom;
        scaleTo = _text.scale.x*scaleTo;

        // The rise's duration sets the popup's lifetime. KillAnimation destroys the object when
        // the rise ends, even if the scale or fade tweens are still running.
        iTween.MoveBy(this.gameObject, iTween.Hash(
            "amount", Vector3.up*raiseAmount,
            "time", raiseSpeed,
            "oncomplete", "KillAnimation",
            "oncompletetarget", this.gameObject
            ));

        iTween.ValueTo(this.gameObject, iTween.Hash(
            "from", scaleFrom,
            "to", scaleTo,
            "time", scaleTime,
            "delay", scaleDelay,
            "onupdatetarget" , this.gameObject,
            "onupdate", "UpdateScale",
            "easetype", iTween.EaseType.easeInCubic
            ));

        iTween.ValueTo(this.gameObject, iTween.Hash(
            "from", 1f,
            "to", 0f,
            "time", fadeAwayTime,
            "delay", fadeAwayDelay,
            "onupdatetarget", this.gameObject,
            "onupdate", "FadeAway",
            "easetype", iTween.EaseType.easeOutCubic
            ));
    }

    public void UpdateScale(float newScale)
    {
        _text.scale = Vector3.one * newScale;
        _text.Commit();
        
        // The reward text grows more slowly than the main text: a scale of 2 gives it 1 + 2/5 =
        // 1.4.
        _rewardText.scale = Vector3.one + Vector3.one * newScale/5;
        _rewardText.Commit();
    }


    public void FadeAway(float newFade)
    {
        // In low quality mode the fade is skipped, so the text stays opaque until the object is
        // destroyed.
        if (CameraLoader.Get().IsLowQuality())
            return;

        // With everyOther at 1, the first intermediate call only increments current and the next
        // call applies the fade, halving the number of commits. Values of exactly 0 or 1 are
        // always applied, so the fade ends fully transparent.
        if (newFade != 0f && newFade != 1 && current != everyOther)
        {
            current++;
            return;
        }
        current = 0;
        Color textColor = _text.color;
        Color textColor2 = _text.color2;
        Color rewardColor = _rewardText.color;
        Color rewardColor2 = _rewardText.color2;

        textColor.a = newFade;
        textColor2.a = newFade;
        rewardColor.a = newFade;
        rewardColor2.a = newFade;

        _text.color = textColor;
        _text.color2 = textColor2;
        _text.Commit();

        _rewardText.color = rewardColor;
        _rewardText.color2 = rewardColor2;
        _rewardText.Commit();
    }

    public void KillAnimation()
    {
        GameObject.Destroy(this.gameObject);
    }

    internal void InitialiseForChain(int attackCount, List<GridObject> targets)
    {
        SetChainText(attackCount);
        
        // Centres on the first and last targets. An empty list makes First throw.
        Vector3 midPointLocation = (targets.First().transform.position + targets.Last().transform.position) / 2;
        
        
        float clampX = Mathf.Min(Mathf.Max(minPosition.x, midPointLocation.x),maxPosition.x);
        float clampY = Mathf.Min(Mathf.Max(minPosition.y, midPointLocation.y), maxPosition.y);
        
        // Only x is kept at or above minPosition.x; y is used unclamped.
        transform.position = new Vector3(Mathf.Max(minPosition.x,midPointLocation.x), midPointLocation.y, LayerHelp.BoardNotificationLayer-zBoost);
    }

    private void SetChainText(int attackCount)
    {
        _text.text = attackCount + "-Chain!";
        _rewardText.gameObject.SetActiveRecursively(false);
        _text.Commit();
    }

    private void SetMultiAttackText(int matchCount)
    {
        // A count of 2 shows Double and 3 shows Triple; any other count, including 1, shows Multi.
        if (matchCount == 2)
            _text.text = "Double\r\nMatch!";
        else if (matchCount == 3)
            _text.text = "Triple\r\nMatch!";
        else
            _text.text = "Multi\r\nMatch!";
        _text.Commit();
        _rewardText.gameObject.SetActiveRecursively(false);
    }

    internal void InitialiseForLongMatch(int matchLength, List<GridObject> targets, string newText = "Great!")
    {
        _text.SetText(newText);

        Vector3 midPointLocation = (targets.First().transform.position + targets.Last().transform.position) / 2f;
        float clampX = Mathf.Min(Mathf.Max(minPosition.x, midPointLocation.x), maxPosition.x);
        float clampY = Mathf.Min(Mathf.Max(minPosition.y, midPointLocation.y), maxPosition.y);

        // In portrait, x is held at or above minPosition.x; in landscape the raw midpoint is used.
        float xPos = Locator.Portrait ?
            Mathf.Max(minPosition.x, midPointLocation.x) :
            midPointLocation.x;

        transform.position = new Vector3(xPos, midPointLocation.y, LayerHelp.BoardNotificationLayer-zBoost);
    }

    internal void InitialiseTo(List<GridObject> targets, string textToDisplay, int gold, int wood, int stone, int exp, int score)
    {
        _text.SetText(textToDisplay);


        Vector3 midPointLocation = (targets.First().transform.position + targets.Last().transform.position) / 2f;
        float clampX = Mathf.Min(Mathf.Max(minPosition.x, midPointLocation.x), maxPosition.x);
        float clampY = Mathf.Min(Mathf.Max(minPosition.y, midPointLocation.y), maxPosition.y);

        float newHeight = 0f;
        // With empty text, the popup is raised 15 when the first and last targets share a row
        // (CurrentY) and 30 otherwise.
        if (textToDisplay == string.Empty)
        {
            newHeight = targets.First().CurrentY == targets.Last().CurrentY ? 15f : 30f;
        }

        float xPos = Locator.Portrait ?
            Mathf.Max(minPosition.x, midPointLocation.x) :
            midPointLocation.x;

        transform.position = new Vector3(xPos, midPointLocation.y + newHeight, LayerHelp.BoardNotificationLayer-zBoost);
    }

    internal void InitialiseTo(List<GridObject> targets, string textToDisplay, string secondText)
    {
        _text.SetText(textToDisplay);
        _rewardText.SetText(secondText);

        Vector3 midPointLocation = (targets.First().transform.position + targets.Last().transform.position) / 2f;
        float clampX = Mathf.Min(Mathf.Max(minPosition.x, midPointLocation.x), maxPosition.x);
        float clampY = Mathf.Min(Mathf.Max(minPosition.y, midPointLocation.y), maxPosition.y);

        float xPos =   Locator.Portrait ? 
            Mathf.Max(minPosition.x, midPointLocation.x) :
            midPointLocation.x;
        // This two-line variant always sits 10 above the targets' midpoint.
        transform.position = new Vector3(xPos, midPointLocation.y + 10f, LayerHelp.BoardNotificationLayer-zBoost);

    }

    internal void InitialiseForMultiStrike(int attackCount)
    {
        SetMultiAttackText(attackCount);
        // Multi-strikes use a fixed spot: the origin in portrait, or (26, -6) in landscape.
        Vector3 position = Locator.Portrait ? Vector3.zero : new Vector3(26f, -6f, 0f);
        
        float clampX = Mathf.Min(Mathf.Max(minPosition.x, position.x), maxPosition.x);
        float clampY = Mathf.Min(Mathf.Max(minPosition.y, position.y), maxPosition.y);

        float xPos = Locator.Portrait?
            Mathf.Max(minPosition.x, position.x):
            position.x;
        transform.position = new Vector3(xPos, position.y, LayerHelp.BoardNotificationLayer-zBoost);
    }
}
