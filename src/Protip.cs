using UnityEngine;

public class Protip : ScriptableObject
{
	public string Tip;
	public int Index;

	public static Protip Create(string tip, int index)
	{
		Protip me = CreateInstance<Protip>();
		me.Tip = tip;
		me.Index = index;
		return me;
	}
}
