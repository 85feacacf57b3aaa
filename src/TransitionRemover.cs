/*
 * On Awake it waits one frame, then looks for a LevelTransition and, if one is found, tells it to
 * move away.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TransitionRemover : MonoBehaviour {
    
	void Awake () {
		StartCoroutine(MoveTransitionAway());
	}

    IEnumerator MoveTransitionAway()
    {
        yield return 0;

        var transition = this.GetObjectOfType<LevelTransition>();

        if (transition != null)
        {
            transition.MoveAway();
        }
    }

    void Update()
    {
    }
}
