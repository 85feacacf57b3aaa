/*
 * Shows a counter that climbs toward a rolled target and then plays a win or fail animation. Start
 * rolls a resource type and then one of that type's rate and target pairs, styles the icon and
 * text, and resets the count. Update adds the rate times rankMulti each frame and calls
 * DoTargetReached once the whole-number count reaches the scaled target. StopTicker, called from
 * outside, ends the run early with DoFail if the target has not been reached. Both endings set
 * animating to stop the counting, and the object is destroyed only after the end animation's
 * callback has set animationDone and StopTicker has set stopReceived.
 */
using UnityEngine;
using System.Collections.Generic;

public class RewardTicker : MonoBehaviour
{
    public tk2dTextMesh amountMesh;
    public tk2dSprite amountSprite;

    public float currentAmount;
    /// <summary>
    /// Last whole number written to the text. Start sets it to -1 so the first Update always
    /// writes, since the count starts at 1.
    /// </summary>
    public int currentDisplayAmount;
    public float goldIncrementPerSecond;
    public float resourceIncrementPerSecond;
    public float experienceIncrementPerSecond;

    public Dictionary<ResourceType, TickerDescriptor> tickerDescriptors;
    public ResourceType thisTickerType;
    public TickerDescriptor thisTickerDescriptor;
    public TickerDescriptorTarget thisDescriptorTarget;
    /// <summary>
    /// Scales both the rate and the target. Start adds 4 to whatever value it holds, so a zero
    /// value becomes 4.
    /// </summary>
    public int rankMulti;

    public EventPublisher _theEventPublisher;

    /// <summary>
    /// Update destroys the object only when animationDone and stopReceived are both true.
    /// </summary>
    public bool animationDone;
    public bool stopReceived;
    /// <summary>
    /// Set by either ending; it stops the counting in Update and makes StopTicker return early.
    /// </summary>
    public bool animating;

    // Use this for initialization
	void Start ()
	{
	    _theEventPublisher = ObjectBroker.Get().EventPublisher;

	    rankMulti += 4;

	    // Only Gold and Experience are entries of this chart, so the Wood and Stone descriptors
	    // built below are not offered here.
	    Dictionary<ResourceType, int> resourceRollchart = new Dictionary<ResourceType, int>()
	    {
	        {ResourceType.Gold, 40},
            {ResourceType.Experience, 20}
	    };

        Dictionary<int, ResourceType> built = Helpers.GenerateRollChart(resourceRollchart);

	    thisTickerType = Helpers.RollValueByChart(built);

	    // Descriptors must exist before the lookup below. A rolled type with no entry would throw
	    // KeyNotFoundException.
	    GenerateTickerDescriptors();

	    thisTickerDescriptor = tickerDescriptors[thisTickerType];
	   
        // The chosen rate and target pair drives Update and both endings.
        thisDescriptorTarget = Helpers.RollValueByChart(thisTickerDescriptor.targetRollchart);

        amountSprite.SetSpriteTo(thisTickerDescriptor.iconName);
        amountSprite.scale = thisTickerDescriptor.iconScale * Vector3.one;

        amountMesh.color = thisTickerDescriptor.topColor;
        amountMesh.color2 = thisTickerDescriptor.bottomColor;
        // Commit applies the two gradient colours set just above to the mesh.
        amountMesh.Commit();

        iTween.PunchScale(gameObject, iTween.Hash("amount", new Vector3(2.0f, 2.0f,1), "time", 0.5f));

        currentAmount = 1;
        currentDisplayAmount = -1;
	}

    /// <summary>
    /// Rebuilds all four descriptors on each call. Every type uses the same four rate and target
    /// pairs and differs only in colours, icon and icon scale.
    /// </summary>
    private void GenerateTickerDescriptors()
    {
        tickerDescriptors = new Dictionary<ResourceType, TickerDescriptor>();

        // Colours are written as 0–255 values divided by 255 to fit Unity's 0–1 range; for
        // example, 181f/255 is about 0.71.
        tickerDescriptors[ResourceType.Wood] = new TickerDescriptor()
        {
            topColor = new Color(255f / 255, 181f/255, 101f/ 255),
            bottomColor = new Color(184f / 255, 125f / 255, 70f / 255),
            iconName = "Resource_Wood",
            iconScale = 0.25f,
            targetRollchart = Helpers.GenerateRollChart(new Dictionary<int, TickerDescriptorTarget>()
            {
                {40, new TickerDescriptorTarget(){incrementPerSecond = 2, target = 20}},
                {30, new TickerDescriptorTarget(){incrementPerSecond = 3, target = 40}},
                {20, new TickerDescriptorTarget(){incrementPerSecond = 3.6f, target = 50}},
                {10, new TickerDescriptorTarget(){incrementPerSecond = 4.2f, target = 70}}
            })
        };

        tickerDescriptors[ResourceType.Stone] = new TickerDescriptor()
        {
            topColor = new Color(179f / 255, 179f / 255, 179f / 255),
            bottomColor = new Color(148f / 255, 148f / 255, 148f / 255),
            iconName = "Resource_Rocks",
            iconScale = 0.25f,
            targetRollchart = Helpers.GenerateRollChart(new Dictionary<int, TickerDescriptorTarget>()
            {
                {40, new TickerDescriptorTarget(){incrementPerSecond = 2, target = 20}},
                {30, new TickerDescriptorTarget(){incrementPerSecond = 3, target = 40}},
                {20, new TickerDescriptorTarget(){incrementPerSecond = 3.6f, target = 50}},
                {10, new TickerDescriptorTarget(){incrementPerSecond = 4.2f, target = 70}}
            })
        };

        tickerDescriptors[ResourceType.Experience] = new TickerDescriptor()
        {
            topColor = new Color(221f / 255, 88f / 255, 255f / 255),
            bottomColor = new Color(203f / 255, 68f / 255, 203f / 255),
            iconName = "CrystalIcon",
            iconScale = 1,
            targetRollchart = Helpers.GenerateRollChart(new Dictionary<int, TickerDescriptorTarget>()
            {
                {40, new TickerDescriptorTarget(){incrementPerSecond = 2, target = 20}},
                {30, new TickerDescriptorTarget(){incrementPerSecond = 3, target = 40}},
                {20, new TickerDescriptorTarget(){incrementPerSecond = 3.6f, target = 50}},
                {10, new TickerDescriptorTarget(){incrementPerSecond = 4.2f, target = 70}}
            })
        };

        tickerDescriptors[ResourceType.Gold] = new TickerDescriptor()
        {
            topColor = new Color(1, 217f / 255, 0),
            bottomColor = new Color(217f / 255, 189f / 255, 0),
            iconName = "GoldIcon",
            iconScale = 1,
            targetRollchart = Helpers.GenerateRollChart(new Dictionary<int, TickerDescriptorTarget>()
            {
                {40, new TickerDescriptorTarget(){incrementPerSecond = 2, target = 20}},
                {30, new TickerDescriptorTarget(){incrementPerSecond = 3, target = 40}},
                {20, new TickerDescriptorTarget(){incrementPerSecond = 3.6f, target = 50}},
                {10, new TickerDescriptorTarget(){incrementPerSecond = 4.2f, target = 70}}
            })
        };
    }

    /// <summary>
    /// Destroy takes effect at the end of the frame, so the checks below still run this frame. Once
    /// animating is set, they return at once.
    /// </summary>
    void Update()
    {
        if (animationDone && stopReceived)
        {
            Destroy(gameObject);
        }

        if (animating)
        {
            return;
        }

        // Example: a rate of 2 with rankMulti 4 adds 8 per second. Starting from 1, the count
        // reaches the scaled target of 80 after about 9.9 seconds.
        currentAmount += (thisDescriptorTarget.incrementPerSecond * rankMulti) * Time.deltaTime;

        int floored = Mathf.FloorToInt(currentAmount);

        // The text is rebuilt only when the whole-number value changes, for example to "37/80",
        // and not on every frame.
        if (floored != currentDisplayAmount)
        {
            currentDisplayAmount = floored;
            amountMesh.SetText(floored + "/" + (thisDescriptorTarget.target * rankMulti));
        }

        // DoTargetReached sets animating, so this check does not fire again.
        if (floored >= (thisDescriptorTarget.target * rankMulti))
        {
            DoTargetReached();
            return;
        }
    }

    /// <summary>
    /// Win ending: sets animating first so Update and StopTicker stop acting. It replaces
    /// FloatBounce with a Bouncedown whose callback sets animationDone, squashes the scale, flashes
    /// the text green, then fades the icon and text and reports the amount.
    /// </summary>
    private void DoTargetReached()
    {
        Debug.Log("Cool win bro");

        animating = true;

        Destroy(GetComponent<FloatBounce>());
        var punchUp = gameObject.AddComponent<Bouncedown>();
        punchUp.distanceUp = -2;
        punchUp.timeToApex = 0.2f;
        punchUp.distanceDown = -60;
        punchUp.callback = EndAnimationComplete;

        // The second scale waits 0.2 seconds, the length of the first, so the stretch and the
        // squash run one after the other.
        iTween.ScaleBy(gameObject,
            iTween.Hash("y", 1.6f, "delay", 0f, "time", 0.20f, "EaseType", iTween.EaseType.easeOutQuad));
        iTween.ScaleBy(gameObject,
            iTween.Hash("y", .6f, "delay", 0.20f, "time", 0.20f, "EaseType", iTween.EaseType.linear));

        var flashingText = amountMesh.gameObject.AddComponent<FlashingText>();
        flashingText.meshToFlash = amountMesh;
        flashingText.startBaseColor = new Color(0, 1, 0);
        flashingText.startBottomBaseColor = new Color(0, .7f, 0);
        flashingText.startSecondColor = new Color(.5f, 1, .5f);
        flashingText.startBottomSecondColor = new Color(.5f, .8f, .5f);
        flashingText.endBaseColor = new Color(0, 1, 0);
        flashingText.endBottomBaseColor = new Color(0, .7f, 0);
        flashingText.endSecondColor = new Color(.5f, 1, .5f);
        flashingText.endBottomSecondColor = new Color(.5f, .8f, .5f);
        flashingText.flashInterval = 0.08f;
        flashingText.flashDuration = .5f;

        flashingText.callback = () =>
        {
            // Both fade components are added to the sprite's object, while the text fade still
            // targets amountMesh.
            var theSpriteFade = amountSprite.gameObject.AddComponent<FadeSprite>();
            theSpriteFade.spriteToFade = amountSprite;
            theSpriteFade.fadeDuration = .1f;
            var theTextFade = amountSprite.gameObject.AddComponent<FadeText>();
            theTextFade.textToFade = amountMesh;
            theTextFade.fadeDuration = .1f;
        };

        // Reports currentDisplayAmount, the last whole number shown. It can exceed the scaled
        // target when a frame's increment overshoots it.
        _theEventPublisher.FireResourceCollected(new ResourceCollectedEventArgs(currentDisplayAmount, thisTickerType, RewardSource.Unspecified));
        Jukebox.Get().PlayPowerupSuccess();
    }

    /// <summary>
    /// Sets stopReceived first. If an ending is already animating, Update then destroys the object
    /// once animationDone is set. Before the first Update, currentDisplayAmount is -1, so a stop at
    /// that point always fails.
    /// </summary>
    public void StopTicker()
    {
        stopReceived = true;

        if (animating)
        {
            return;
        }

        if (currentDisplayAmount < (thisDescriptorTarget.target * rankMulti))
        {
            DoFail();
        }
        else
        {
            // Reached when the shown count already meets the scaled target but no ending has
            // begun. It then takes the win path.
            Debug.LogError("What just happened eh?");
            DoTargetReached();
        }
    }

    /// <summary>
    /// Fail ending: like the win path, it sets animating and lets the Bouncedown callback set
    /// animationDone. It bounces the other way, flashes red, fades more slowly and reports no
    /// resource.
    /// </summary>
    private void DoFail()
    {
        animating = true;
        Destroy(GetComponent<FloatBounce>());
        var punchang = gameObject.AddComponent<Bouncedown>();
        punchang.distanceUp = 3;
        punchang.timeToApex = 0.3f;
        punchang.distanceDown = 50;
        punchang.callback = EndAnimationComplete;
        var flashingText = amountMesh.gameObject.AddComponent<FlashingText>();
        flashingText.meshToFlash = amountMesh;
        flashingText.startBaseColor = new Color(1, 0, 0);
        flashingText.startBottomBaseColor = new Color(.7f, 0, 0);
        flashingText.startSecondColor = new Color(.8f, 0, 0);
        flashingText.startBottomSecondColor = new Color(.5f, 0, 0);
        flashingText.endBaseColor = new Color(.8f, 0, 0);
        flashingText.endBottomBaseColor = new Color(.5f, 0, 0);
        flashingText.endSecondColor = new Color(.6f, 0, 0);
        flashingText.endBottomSecondColor = new Color(.3f, 0, 0);
        flashingText.flashInterval = 0.1f;
        flashingText.flashDuration = .6f;

        flashingText.callback = () =>
        {
            var theSpriteFade = amountSprite.gameObject.AddComponent<FadeSprite>();
            theSpriteFade.spriteToFade = amountSprite;
            theSpriteFade.fadeDuration = .2f;
            var theTextFade = amountSprite.gameObject.AddComponent<FadeText>();
            theTextFade.textToFade = amountMesh;
            theTextFade.fadeDuration = .2f;
        };

        Jukebox.Get().PlayPowerupFail();
    }

    /// <summary>
    /// Only sets the flag; Update does the destroying once stopReceived is also true. A ticker that
    /// has finished animating stays until StopTicker is called.
    /// </summary>
    private void EndAnimationComplete()
    {
        animationDone = true;
        
    }
}

/// <summary>
/// Styling and target choices for one resource type. Start picks a TickerDescriptorTarget from
/// targetRollchart with Helpers.RollValueByChart.
/// </summary>
[System.Serializable]
public class TickerDescriptor
{
    public string iconName;
    public Color topColor;
    public Color bottomColor;
    public float iconScale;

    public Dictionary<int, TickerDescriptorTarget> targetRollchart;
}

/// <summary>
/// A rate per second and a target, both multiplied by rankMulti before use.
/// </summary>
[System.Serializable]
public class TickerDescriptorTarget
{
    public float incrementPerSecond;
    public int target;
}
