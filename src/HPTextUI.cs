/*
 * Applies the text and color chosen by HPTextControl to a damage label.
 */
using UnityEngine;

//玩家和小怪头顶创建的HP Text
public class HPTextUI : MonoBehaviour {
	public UILabel label;

	public void InitHDText(string textStr, Color color){
		label.text = textStr;
		label.color = color;

	}
}
