using UnityEngine;
using UnityEngine.UI;

public class SystemMsg : MonoBehaviour {
	
	public Transform UI;
	public Transform SysMsg;
	
	public void Msg(string msg) {

		Transform sysmsg = GameObject.Instantiate(SysMsg, new Vector3(0,0,0) , SysMsg.rotation);
		sysmsg.SetParent(UI,false);
		sysmsg.FindChild("msg").GetComponent<Text>().text = msg;
		sysmsg.gameObject.SetActive(true);
	}
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
