// Stand-in for the ad service, which is not had here: it shows no ad and changes nothing.
using UnityEngine;

public static class ADScript
{
	public static void ShowNormalAD()
	{
		Debug.Log("ad: an ad would show here");
	}
}
