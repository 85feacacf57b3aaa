using System.Collections.Generic;
using UnityEngine;

public class RollChart<T,U> {
	
	public List<T> keys = new List<T>();
	public List<U> values = new List<U>();

	public RollChart() {}

	public RollChart(List<T> tee, List<U> yuu) {
		keys = tee;
		values = yuu;
	}

	public void Add(T tee, U yuu) {
		keys.Add(tee);
		values.Add(yuu);
	}
	
}
