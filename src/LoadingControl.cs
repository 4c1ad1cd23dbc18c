/*
 * On start, loads the scene named in LoadingStr.LoadingName.
 */
using UnityEngine;

//Loading场景: 加载LoadingStr.LoadingName所指的场景
public class LoadingControl : MonoBehaviour {

	void Start(){
		Application.LoadLevelAsync(LoadingStr.LoadingName);
	}
}
