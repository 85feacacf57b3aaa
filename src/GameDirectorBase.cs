/*
 * Holds frame-time counters and the level-complete flag for a game director, declares the boost
 * and match operations a concrete director supplies, and offers helpers that clear a level
 * transition and turn progress into a character position.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;

public abstract class GameDirectorBase : MonoBehaviour
{
	public float TotalTimeSpent;
	public float timeMoving;
	public bool levelComplete;
	public float timeSceneRunning;
	public float timeSincePlayerStart;
	public abstract void BoostTime(int matchCount, bool characterShift);
	public abstract void HandleMatches(MatchSet matches, MatchSource source = MatchSource.BoardMovement);

	/// <summary>
	/// Waits one frame, then tells any LevelTransition it finds to move away.
	/// </summary>
	public IEnumerator MoveTransitionAway()
	{
		yield return 0;
		LevelTransition transition = this.GetObjectOfType<LevelTransition>();
		if (transition != null) {
			transition.MoveAway();
		}
	}

	/// <summary>
	/// Below 90, progress eases between the fail and rank-up positions at progress/100. From 90 to
	/// 100, it eases between the 0.9 and 1.0 points of that curve, so progress 95 lands halfway
	/// between them.
	/// </summary>
	public Vector3 GetCharacterPosition(float progress, Vector3 EndGamePosition, Vector3 RankUpPosition)
	{
		if (progress < 90f) {
			return new Vector3(Helpers.EaseInSine(Locator.LevelFailPosition().x, Locator.RankUpPosition().x, progress / 100f), Helpers.EaseInSine(Locator.LevelFailPosition().y, Locator.RankUpPosition().y, progress / 100f), Helpers.EaseInSine(Locator.LevelFailPosition().z, Locator.RankUpPosition().z, progress / 100f));	
		}
		Vector3 levelEndFirstExtremePosition = new Vector3(Helpers.EaseInSine(Locator.LevelFailPosition().x, Locator.RankUpPosition().x, 0.9f), Helpers.EaseInSine(Locator.LevelFailPosition().y, Locator.RankUpPosition().y, 0.9f), Helpers.EaseInSine(Locator.LevelFailPosition().z, Locator.RankUpPosition().z, 0.9f));
		Vector3 levelEndSecondExtremePosition = new Vector3(Helpers.EaseInSine(Locator.LevelFailPosition().x, Locator.RankUpPosition().x, 1f), Helpers.EaseInSine(Locator.LevelFailPosition().y, Locator.RankUpPosition().y, 1f), Helpers.EaseInSine(Locator.LevelFailPosition().z, Locator.RankUpPosition().z, 1f));
		return new Vector3(Helpers.EaseInSine(levelEndFirstExtremePosition.x, levelEndSecondExtremePosition.x, (progress - 90f) * 10f / 100f), Helpers.EaseInSine(levelEndFirstExtremePosition.y, levelEndSecondExtremePosition.y, (progress - 90f) * 10f / 100f), Helpers.EaseInSine(levelEndFirstExtremePosition.z, levelEndSecondExtremePosition.z, (progress - 90f) * 10f / 100f));	
	}
}
