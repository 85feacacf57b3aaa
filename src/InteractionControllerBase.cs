/*
 * Abstract base that shares the moving flag and a match notification hook.
 */
using UnityEngine;

public abstract class InteractionControllerBase : MonoBehaviour
{
	public bool moving;
	
	public abstract void NotifyMatch(BlockType blockType, int count, MatchSource source);
}
