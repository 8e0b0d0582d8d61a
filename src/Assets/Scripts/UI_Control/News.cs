/*
 * Lists the world news in a scroll grid, newest first, and clears it again on close. Each entry is
 * a clone of a hidden "news" template. The back button appears only after GameDefine.window_delay.
 */
using UnityEngine;
using UnityEngine.UI;

public class News : MonoBehaviour {
	
	public Transform UI_news;
    
	public void OpenWindow() {
		UI_news.gameObject.SetActive(true);
        string[] news = GameData.World.News.ToArray();
		// The loop walks backwards and appends each clone, so the last item in the list appears at
		// the top. Only that item gets the "new" badge.
		for(int i =news.Length-1; i>=0; i--) {
			Transform grid = UI_news.FindChild("window").FindChild("scroll").FindChild("grid") ;
            Transform work = GameObject.Instantiate(grid.FindChild("news"));
			work.SetParent( grid, false );
			work.gameObject.GetComponent<OptionData>().ID = i;
			work.FindChild("Text").gameObject.GetComponent<Text>().text = news[i];
            if (i == news.Length-1) {
				work.FindChild("new").gameObject.SetActive(true);
			}			  
			work.gameObject.SetActive(true);
		}
		Invoke("Btn_back",GameDefine.window_delay);
		GameObject.Find("Canvas").transform.FindChild("mobile").gameObject.SetActive(false);
    }
	
	void Btn_back() {
		UI_news.FindChild("btn_back").gameObject.SetActive(true);
	}
	
	public void CloseWindow() {
		Transform grid = UI_news.FindChild("window").FindChild("scroll").FindChild("grid") ;
		UI_news.gameObject.SetActive(false);
		foreach(Transform go in grid) {
			int id = go.gameObject.GetComponent<OptionData>().ID;
			// Clones carry their list index as ID. The template must keep ID -99 to survive.
			if(id != -99) {
				Destroy(go.gameObject);
			}
		}
		// Hiding the back button again makes the next open wait for the delay again.
		UI_news.FindChild("btn_back").gameObject.SetActive(false);
    }
}
