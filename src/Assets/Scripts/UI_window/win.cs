using UnityEngine;

public class Win : MonoBehaviour {
    public Transform UI_Win;

    /// <summary>
    /// Pauses world time; CloseWindow resumes it, so the two calls should pair.
    /// </summary>
    public void OpenWindow()
    {
		GameLogic.WorldTimePause ();
        UI_Win.gameObject.SetActive(true);
    }
    public void CloseWindow()
    {
		GameLogic.WorldTimeContinue ();
        UI_Win.gameObject.SetActive(false);
    }

    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
