using System;
using UnityEngine;

// A goal for one run: one of LevelStatTracker's counters must reach Target.
public class Challenge : ScriptableObject
{
	public string StatName;
	public int Target;

	public static Challenge Create(string statName, int target)
	{
		Challenge me = CreateInstance<Challenge>();
		me.StatName = statName;
		me.Target = target;
		return me;
	}

	public int GetValue(LevelStatTracker tracker)
	{
		return Convert.ToInt32(typeof(LevelStatTracker).GetField(StatName).GetValue(tracker));
	}

	public bool IsComplete(LevelStatTracker tracker)
	{
		return GetValue(tracker) >= Target;
	}
}
