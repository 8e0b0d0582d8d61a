/*
 * Opens the art choice with world time paused, filling art0, art1 and so on with name string 322 +
 * i and the cost from GameConfig.Art.Cost. CloseWindow resumes time, so the two calls must be
 * paired.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChooseArt : MonoBehaviour
{
	public Transform UI_chooseArt;		// ui

	// 选择美术：自己制作或外包(普通，优质，次时代)
	public void OpenWindow()
	{
		GameLogic.WorldTimePause ();

		for (int i = 0; i < GameConfig.Art.Cost.Length; i++)
		{
			Transform art = UI_chooseArt.FindChild ("art" + i.ToString ());
			art.FindChild ("name").gameObject.GetComponent<Text> ().text = LanguageBase.GetString (322 + i);
			art.FindChild ("cost").gameObject.GetComponent<Text> ().text = GameConfig.Art.Cost [i].ToString ();
		}
		UI_chooseArt.gameObject.SetActive (true);
	}
	public void CloseWindow()
	{
		GameLogic.WorldTimeContinue ();
		UI_chooseArt.gameObject.SetActive (false);
	}
}
