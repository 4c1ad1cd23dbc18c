using UnityEngine;

/// <summary>
/// 警告窗口: shown and hidden by moving it to x 10000, as the buy window is.
/// </summary>
public class WarningWindowUI : MonoBehaviour {
	public UILabel Title;
	public UILabel Content;

	void Start(){
		this.gameObject.transform.localPosition = new Vector3(10000, 0, 0);//hide Elsewhere
	}

	public void ShowWindow(string title, string content){
		Title.text = title;
		Content.text = content;
		this.gameObject.transform.localPosition = new Vector3(0, 0, 0);//show is here
	}

	//关闭按钮
	public void ButtonClose(){
		this.gameObject.transform.localPosition = new Vector3(10000, 0, 0);
	}
}
