using UnityEngine;
using UnityEngine.UI;

public class Language : MonoBehaviour {

	public int uiString_id;

	void UpdateString()
	{
		// The text is set once at Start. A language change afterwards does not update it.
		gameObject.GetComponent<Text>().text = LanguageBase.GetString(uiString_id);
	}

	// Use this for initialization
	void Start () {
		UpdateString();
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
