/*
 * Keeps keys and values in parallel lists, where entry i of each belongs together.
 */
using System.Collections.Generic;
using UnityEngine;

public class RollChart<T,U> {
	
	public List<T> keys = new List<T>();
	public List<U> values = new List<U>();

	public RollChart() {}

	/// <summary>
	/// Uses the given lists themselves, so they should have equal lengths.
	/// </summary>
	public RollChart(List<T> keyList, List<U> valueList) {
		keys = keyList;
		values = valueList;
	}

	public void Add(T key, U value) {
		keys.Add(key);
		values.Add(value);
	}
	
}
