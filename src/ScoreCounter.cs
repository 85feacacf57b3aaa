/*
 * Displays the score as text and plays a brief enlarge-and-return pulse on request.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ScoreCounter : MonoBehaviour {

    public tk2dTextMesh scoreText;
    private int lastScore = 1;
    public float homeScale;
    public bool popping;
	// Use this for initialization
	void Start () {
	    scoreText.SetText("0");
	    // The text's starting x scale is the rest size every pulse starts from and returns to.
	    homeScale = scoreText.scale.x;
	}
	
	public void UpdateScore(int newScore)
	{
        scoreText.SetText(newScore);
        
	    lastScore = newScore;
	}

    public void Pop()
    {
        // Requests made while a pulse is running are dropped; PopFinished clears the flag when the
        // return tween ends.
        if (popping)
            return;

        StartCoroutine(DoPop());

        popping = true;

    }

    IEnumerator DoPop()
    {
        // After four frames, the scale rises from rest to double over 0.2 seconds, and a second
        // tween starting at 0.2 seconds brings it back.
        yield return 0;
        yield return 0;
        yield return 0;
        yield return 0;
        float fromScale = homeScale* 1.0f;
        float toScale = homeScale * 2f;
        
        
        iTween.ValueTo(gameObject,
            iTween.Hash("from", fromScale,
                "to", toScale,
                "time", .2f,
                "delay", 0f,
                "onupdatetarget", base.gameObject,
                "onupdate", "PopScale",
                "easetype", iTween.EaseType.easeOutCubic));

        iTween.ValueTo(gameObject,
            iTween.Hash("from", toScale,
                "to", fromScale,
                "time", .2f,
                "delay", .2f,
                "onupdatetarget", base.gameObject,
                "onupdate", "PopScale",
                "easetype", iTween.EaseType.easeOutCubic,
                "oncomplete", "PopFinished",
                "oncompletetarget", base.gameObject
               ));
    }

    public void PopFinished()
    {
        popping = false;
    }

    private void PopScale(float newScale)
    {

        scoreText.scale = new Vector3(newScale, newScale, newScale);
        // Commit applies the changed scale to the text mesh.
        scoreText.Commit();
    }
}
