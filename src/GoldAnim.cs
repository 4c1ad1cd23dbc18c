/*
 * Keeps the label's starting colour so the coin text can switch to red and then return to it.
 */
using UnityEngine;

public class GoldAnim : MonoBehaviour {

	void Start () {		 
		startColor=goldText.color;
		flashColor=Color.red;
	}
	
	public UILabel goldText;
	
	private Color startColor;
	
	private Color flashColor;
	
	public void  setColour()
	{
		 goldText.color=flashColor;
	}
	
	public void  ReductionColor()
	{
		goldText.color=startColor;
	}
}
