using UnityEngine;

/// <summary>
/// 各种信息管理
/// </summary>
public class InfoControl : MonoBehaviour {
	public UITextList textL;//消息滚动框
	
	private float disableTime;//当消息超过预定的时间要进行清理
	
	void Start () {
		// Listener is added at start, so messages sent before this runs are not shown.
		Messenger.AddListener<string>("AddInfo", AddInfo);
	}
	
	//更新信息滚动框的信息
	public void AddInfo(string str){
		textL.Add(str);
	}
}
