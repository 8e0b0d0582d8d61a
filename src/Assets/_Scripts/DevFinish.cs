/*
 * Shows the end-of-development result window with three text values and, for each, a record marker
 * when its flag equals 1, pausing world time while the window is open.
 */
using UnityEngine;
using UnityEngine.UI;

public class DevFinish : MonoBehaviour
{
	public Transform UI_devFinish;		// ui

	public void OpenWindow(string quwei, string chuangyi, string yishu, int record1, int record2, int record3)
	{
		// World time stays paused until CloseWindow resumes it.
		GameLogic.WorldTimePause ();

		UI_devFinish.FindChild ("quwei").FindChild ("Text").gameObject.GetComponent<Text> ().text = quwei;
		UI_devFinish.FindChild ("chuangyi").FindChild ("Text").gameObject.GetComponent<Text> ().text = chuangyi;
		UI_devFinish.FindChild ("yishu").FindChild ("Text").gameObject.GetComponent<Text> ().text = yishu;

		if (record1 == 1)
			UI_devFinish.FindChild ("quwei").FindChild ("Record").gameObject.SetActive (true);
		if (record2 == 1)
			UI_devFinish.FindChild ("chuangyi").FindChild ("Record").gameObject.SetActive (true);
		if (record3 == 1)
			UI_devFinish.FindChild ("yishu").FindChild ("Record").gameObject.SetActive (true);
		UI_devFinish.gameObject.SetActive (true);
	}
	public void CloseWindow()
	{
		GameLogic.WorldTimeContinue ();

		// All three markers are hidden here, so the next OpenWindow shows only those whose flag is
		// 1.
		UI_devFinish.FindChild ("quwei").FindChild ("Record").gameObject.SetActive (false);
		UI_devFinish.FindChild ("chuangyi").FindChild ("Record").gameObject.SetActive (false);
		UI_devFinish.FindChild ("yishu").FindChild ("Record").gameObject.SetActive (false);
		UI_devFinish.gameObject.SetActive (false);
	}

	void Start () 
	{
	}
	void Update () 
	{
	}
}
