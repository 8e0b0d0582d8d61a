/*
 * Shows and hides the award window; OpenWindow reactivates the choice part that CloseChioce hides,
 * so the choice reappears on each opening.
 */
using UnityEngine;

public class Award : MonoBehaviour
{
	public Transform UI_award;		// ui

	// 河神的奖励
	public void OpenWindow()
	{
		UI_award.FindChild ("choice").gameObject.SetActive (true);
		UI_award.gameObject.SetActive (true);
	}
	public void CloseWindow()
	{
		UI_award.gameObject.SetActive (false);
	}
	public void CloseChioce()
	{
		UI_award.FindChild ("choice").gameObject.SetActive (false);
	}
}
