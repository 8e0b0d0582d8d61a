/*
 * Shows a game-over panel with the given tip, pausing world time until CloseWindow hides it and
 * resumes time.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameOver : MonoBehaviour 
{
	public Transform UI_gameOver;

	public void OpenWindow(string tips)
	{
		GameLogic.WorldTimePause();
		UI_gameOver.FindChild ("txt_tip").gameObject.GetComponent<Text> ().text = tips;
		UI_gameOver.gameObject.SetActive (true);
	}
	public void CloseWindow()
	{
		GameLogic.WorldTimeContinue();
		UI_gameOver.gameObject.SetActive (false);
	}

	void Start () 
	{
	}
	void Update () 
	{
	}
}
