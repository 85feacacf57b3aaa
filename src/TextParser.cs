/*
 * Pulls successive substrings that sit between a prefix and a suffix, resuming after the last
 * suffix found. For example, with source "a[x]b[y]" and brackets as prefix and suffix, GetNext
 * returns "x" and then "y", and null on the third call. After 500 calls it pauses the editor and
 * returns null.
 */
using UnityEngine;

public class TextParser  {

	string sourceString;
	int afterCharacter;
	public string prefix;
	public string suffix;
	public int callCount;

	public TextParser(string sourceString, string prefix, string suffix)
	{
		this.sourceString = sourceString;
		this.prefix = prefix;
		this.suffix = suffix;

		afterCharacter = 0;
	}

	public string GetNext()
	{
		callCount++;

		// Caps the number of calls. Debug.Break pauses play mode in the editor, and after 500
		// calls every later call also returns null.
		if(callCount>500)
		{
			Debug.Log("I've run 500 times, somethign is probably wrong");
			Debug.Break();
			return null;
		}

		int indexOfPrefixString = sourceString.IndexOf(prefix, afterCharacter);
		
		int indexOfWordStart= indexOfPrefixString+prefix.Length;

		if(indexOfPrefixString==-1)
		{
			return null;
		}

		int indexOfSuffixString = sourceString.IndexOf(suffix, indexOfWordStart);

		// Moves the scan position past the suffix; with "a[x]" the suffix is at index 3, so the
		// next search starts at 4.
		afterCharacter = indexOfSuffixString + suffix.Length;

		if(indexOfSuffixString==-1)
		{
			Debug.Log("No matching end tag this time! whut!??");
			return null;
		}

		string attributeValue = sourceString.Substring(indexOfWordStart, indexOfSuffixString-indexOfWordStart);

		return attributeValue;

	}



}
