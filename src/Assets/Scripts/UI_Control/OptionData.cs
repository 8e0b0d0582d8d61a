using UnityEngine;

public class OptionData : MonoBehaviour {
	
	public int ID;

// Use this for initialization
	void Start () 
	{
	
	}
	
// Update is called once per frame
	void Update () 
	{
	}
}
