// Stand-in for PlayerPrefsX, a community add-on to Unity's PlayerPrefs, which is not had here:
// an int array kept inside PlayerPrefs as one string of comma-separated numbers.
using System;
using System.Linq;
using UnityEngine;

public static class PlayerPrefsX
{
	public static int[] GetIntArray(string key)
	{
		string value = PlayerPrefs.GetString(key);
		return value == string.Empty ? new int[0] : value.Split(',').Select(int.Parse).ToArray();
	}

	public static bool SetIntArray(string key, int[] intArray)
	{
		PlayerPrefs.SetString(key, string.Join(",", intArray));
		return true;
	}
}
