/*
 * Registers a static instance and shows the in-memory coin count once at start.
 */
using UnityEngine;

public class Gold : MonoBehaviour {

	public static Gold instance=null;
	
	void Start () {
		instance=this;		 
		goldText.text="金币:"+SaveManager.getInstance().relive;
		
	}
	public UILabel goldText;
}
