/*
 * Pauses world time, fills each option card under the window's "img_back" child from the
 * GameConfig.AD tables, then shows the window. CloseWindow resumes time and hides it, so the two
 * calls go in pairs.
 */
using UnityEngine;
using UnityEngine.UI;

public class chooseAD : MonoBehaviour {
    public Transform UI_chooseAD;

    public void OpenWindow()
    {
        GameLogic.WorldTimePause();

        foreach (Transform img_back in UI_chooseAD.FindChild("img_back"))
        {
            // Each card's object name must be an integer index into the GameConfig.AD arrays, or
            // int.Parse throws.
            int id = int.Parse(img_back.name);
            // 名字
            img_back.FindChild("Text").gameObject.GetComponent<Text>().text = LanguageBase.GetString(GameConfig.AD.Name[id]);
            // 效果
            img_back.FindChild("effect").gameObject.GetComponent<Text>().text =
                string.Format(LanguageBase.GetString(GameConfig.AD.Desc[id]), (GameConfig.AD.Player[id] * GameConfig.AD.Rand[id][1]).ToString("f0"));
            // 消耗
            img_back.FindChild("cost").gameObject.GetComponent<Text>().text = GameConfig.AD.Cost[id].ToString();
        }
        
        UI_chooseAD.gameObject.SetActive(true);
    }
    public void CloseWindow()
    {
        GameLogic.WorldTimeContinue();
        UI_chooseAD.gameObject.SetActive(false);
    }

    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
