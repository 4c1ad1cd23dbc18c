using UnityEngine;

//地图出发按钮: 通过Loading场景加载战斗场景
public class LoadScreen : MonoBehaviour {

	public void LoadGameScreen(){
		LoadingStr.LoadingName = "Level";
		Application.LoadLevelAsync("Loading");
	}
}
