using System;

public class ChallengeFactory
{
	// definition is the inside of <Challenge Stat="MobsKilled" Target="10"/>
	public Challenge CreateChallenge(string definition)
	{
		string stat = GetTextBetween(definition, "Stat=\"", "\"");
		int target = Convert.ToInt32(GetTextBetween(definition, "Target=\"", "\""));

		return Challenge.Create(stat, target);
	}

	public string GetTextBetween(string sourceString, string prefix, string suffix)
	{
		int startIdx = sourceString.IndexOf(prefix);
		if (startIdx == -1)
		{
			return null;
		}
		startIdx += prefix.Length;

		int endIdx = sourceString.IndexOf(suffix, startIdx);

		return sourceString.Substring(startIdx, endIdx - startIdx);
	}
}
