/*
 * Picks a level's rank and objectives. With no LevelDescriptorToken, it uses the rank at
 * AllRanks[1] and up to three incomplete objectives whose AtRank that rank reaches, lowest
 * ObjectiveIndex first; otherwise it uses the token's objectives and rank, with the type forced to
 * DistanceSmash.
 */
using UnityEngine;
using System.Linq;

public class LevelLoader : MonoBehaviour {

	public Level GetLevel(TileGenerator tileGenerator)
	{
		LevelDescriptorToken levelToken = (LevelDescriptorToken)FindObjectOfType(typeof(LevelDescriptorToken));
		
		if(levelToken==null)
		{
			// Needs at least two ranks.
			Rank startLevelRank = this.GetObjectOfType<Database>().AllRanks[1];
			
			var objectives = this.GetObjectOfType<Database>().AllObjectives
					.Where(objective => startLevelRank.IsAtLeast(objective.AtRank))
					.Where(objective => !objective._isComplete)
					.OrderBy(objective=>objective.ObjectiveIndex).Take(3).ToList();
			
			return Level.GetDefault(tileGenerator,objectives, startLevelRank);
		}
		else 
		{
			Level level = Level.GetDefault(tileGenerator,levelToken._actual.LevelObjectives,levelToken._actual.LevelRank);
			level.LevelType = LevelType.DistanceSmash;
			return level;
		}
		 
	}
}
