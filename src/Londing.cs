using UnityEngine;

public class Londing : MonoBehaviour {


	public int count=0;


	public int index=0;

	// Use this for initialization
	void Start () {
	
		count=0;
		index=0;
	}
	
	
	// Update is called once per frame
	void Update () {
	
		// Turns two degrees per frame and wraps at -360 to stay bounded.
		index-=2;
		
		if(index<=-360)
		{
			index=0;
		}
		count=0;
		transform.localEulerAngles=new Vector3(0,0,index);
	}
}
