/*
 * Animates one credits or stat entry as a mob lunging and then retracting. Start hides both text
 * meshes. DoMessage stores the header and value, starts the lunge tween and a delayed return
 * tween, and returns the total duration. When the lunge ends, iTween calls
 * AttackAnimationComplete, which shakes the screen, plays the hit sound and reveals the text or
 * the logo.
 */
using UnityEngine;

public class EndgameMessage : MonoBehaviour 
{
	public tk2dSprite mobSprite;
	
	public tk2dTextMesh headerTextMesh;
	public tk2dTextMesh valueTextMesh;
	
	public tk2dSprite logoSprite;

    public string headerText;
    public string valueText;

    /// <summary>
    /// The lunge moves the mob by the negative of this offset, so the default goes 10 units left,
    /// and the return moves it back by the same amount.
    /// </summary>
    public Vector3 attackOffset = new Vector3(10f,0f,0f);
    public float attackTime = 0.15f;
    public float waitTime = 0.3f;
    public float retractTime = 0.8f;


	// Use this for initialization
	public void Start () 
    {
		// Texts stay hidden until the lunge lands, when AttackAnimationComplete turns them on.
		headerTextMesh.gameObject.active = false;
		valueTextMesh.gameObject.active = false;
	}
    /// <summary>
    /// Returns how long this message takes to complete
    /// </summary>
	public float DoMessage(string header, string value)
	{
        headerText=header;
        valueText=value;

        // iTween calls the named method on the oncompletetarget object, so AttackAnimationComplete
        // runs on this component when the lunge ends.
        iTween.MoveBy(mobSprite.gameObject, iTween.Hash(
                      "amount", -attackOffset,
                      "time", attackTime,
                      "oncomplete", "AttackAnimationComplete",
                      "oncompletetarget", this.gameObject
            ));

		// The delay holds the mob at the end of its lunge for waitTime before the retract starts.
		iTween.MoveBy(mobSprite.gameObject, iTween.Hash(
            "amount", attackOffset, 
            "time", retractTime,
			"delay", attackTime+waitTime
            ));

        // With defaults, 0.15 + 0.3 + 0.8 gives 1.25 seconds. EndGameScript uses this value to
        // time the next entry.
        return attackTime+waitTime+retractTime;
    }

	public void AttackAnimationComplete()
	{
		this.GetObjectOfType<ShakeController>().RequestShake(Vector3.left, 2.5f, 0.3f, true, null);
		EndgameJukebox.Get().PlayHit();
        // When the value is the logo marker, the logo and header are shown and the value text
        // stays hidden, so the marker string itself never appears.
        if (valueText == "FENVEZALogo")
        {
            logoSprite.gameObject.active = true;
            headerTextMesh.gameObject.active = true;

            headerTextMesh.SetText(headerText);
        }
        else
        {
            headerTextMesh.gameObject.active = true;
            headerTextMesh.SetText(headerText);
            valueTextMesh.gameObject.active = true;
            valueTextMesh.SetText(valueText);            
        }
	}
}
