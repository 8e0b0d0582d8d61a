/*
 * Shows the computed grades for the four publishing platforms while world time is paused. Each row
 * also has a recommend marker. CloseWindow resumes time.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShowGrade : MonoBehaviour {
	
	public Transform UI_showGrade;
	
	public void OpenWindow() {
		
		GameLogic.WorldTimePause();
		
		// Grades[0] is the average and Grades[1] to Grades[4] belong to the platforms, so the
		// array needs at least five entries.
		string[] Grades = GameData.ComputeGameGrade();
		UI_showGrade.gameObject.SetActive(true);
		
		Transform publish0 = UI_showGrade.FindChild("window").FindChild("img_back").FindChild("publish0");
		Transform publish1 = UI_showGrade.FindChild("window").FindChild("img_back").FindChild("publish1");
		Transform publish2 = UI_showGrade.FindChild("window").FindChild("img_back").FindChild("publish2");
		Transform publish3 = UI_showGrade.FindChild("window").FindChild("img_back").FindChild("publish3");
		Transform[] Publishes = new Transform[4]{publish0, publish1, publish2, publish3};
		
		for(int i =0; i<Publishes.Length; i++) {

			Publishes[i].FindChild("name").gameObject.GetComponent<Text>().text = LanguageBase.GetString(GameConfig.Publish.Name[i]);
			// Row i uses Grades[i+1]; for example, publish0 shows Grades[1].
			Publishes[i].FindChild("grade").gameObject.GetComponent<Text>().text = Grades[i+1];

			//如果有推荐位
			if (GameData.World.PlatformRecmmend[i] > 0) {
				Publishes[i].FindChild("recommend").gameObject.SetActive(true);
			}
			else {
				Publishes[i].FindChild("recommend").gameObject.SetActive(false);
			}
		}

		UI_showGrade.FindChild("window").FindChild("averageGrade").FindChild("grade")
			.gameObject.GetComponent<Text>().text = Grades[0];

		Invoke("Btn_back", 0.1f);
	}
	
	void Btn_back() {
    	UI_showGrade.FindChild("btn_back").gameObject.SetActive(true);
    }
    
    public void CloseWindow() {
		GameLogic.WorldTimeContinue();
    	UI_showGrade.gameObject.SetActive(false);
    	UI_showGrade.FindChild("btn_back").gameObject.SetActive(false);
    }
}
