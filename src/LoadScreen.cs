/*
 * Stores the target scene name in LoadingStr, then loads the Loading scene.
 */
using UnityEngine;

//通过Loading场景加载场景: 地图出发按钮加载战斗场景, 返回城镇按钮加载"GamePrepare"
public class LoadScreen : MonoBehaviour {
	public string LevelName = "Level";//要加载的场景

	public void LoadGameScreen(){
		LoadingStr.LoadingName = LevelName;
		Application.LoadLevelAsync("Loading");
	}
}
