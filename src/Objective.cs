using UnityEngine;

public class Objective : ScriptableObject
{
	public int ObjectiveIndex;
	public string ObjectiveName;
	public string ObjectiveDescription;
	public string SpriteName;
	public Rank AtRank;
	public int GoldReward;
	public int StoneReward;
	public int WoodReward;
	public int ExpReward;
	public Challenge ObjectiveChallenge;

	public bool _isComplete;
	public bool _isRankUnlock;

	public static Objective Create(int objectiveIndex, string objectiveName, string objectiveDescription, string spriteName, Rank atRank,
	                               int goldReward, int stoneReward, int woodReward, int expReward, Challenge challenge, bool isRankUnlock)
	{
		Objective me = CreateInstance<Objective>();
		me.ObjectiveIndex = objectiveIndex;
		me.ObjectiveName = objectiveName;
		me.ObjectiveDescription = objectiveDescription;
		me.SpriteName = spriteName;
		me.AtRank = atRank;
		me.GoldReward = goldReward;
		me.StoneReward = stoneReward;
		me.WoodReward = woodReward;
		me.ExpReward = expReward;
		me.ObjectiveChallenge = challenge;
		me._isRankUnlock = isRankUnlock;
		return me;
	}

	public bool IsObjectiveComplete(LevelStatTracker tracker)
	{
		return ObjectiveChallenge.IsComplete(tracker);
	}
}
