/*
 * Carries the previous and new top score across a scene load.
 */
using UnityEngine;

public class LevelScoreToken : MonoBehaviour {

	public int PreviousScore;
	public int Score;
}
