using UnityEngine;

public class GoldAnim : MonoBehaviour {

	void Start () {		 
		temp=new Color(goldText.color.r,goldText.color.g,goldText.color.b,goldText.color.a);
		temp1=new Color(1,0,0,1);
	}
	
	public UILabel goldText;
	
	private Color temp;
	
	private Color temp1;
	
	public void  setColour()
	{
		 goldText.color=temp1;
	}
	
	public void  ReductionColor()
	{
		goldText.color=temp;
	}
}
