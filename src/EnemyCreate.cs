using UnityEngine;

/// <summary>
/// 怪物创建: in the battle scene, creates the stage's monsters and its boss as the stage data of
/// "_InitCharacter"'s ScreenDataControl gives them, all in the frame it starts.
/// </summary>
public class EnemyCreate : MonoBehaviour {

	ScreenDataControl myScreenData;

	void Start () {
		myScreenData = GameObject.Find("_InitCharacter").GetComponent<ScreenDataControl>();
		foreach(MonsterProperty monster in myScreenData.AtLevelMonsters){
			//CreateSize: 两个值为数量的范围, 一个值为数量
			int size = monster.CreateSize.Length > 1 ? Random.Range(monster.CreateSize[0], monster.CreateSize[1] + 1) : monster.CreateSize[0];
			for(int i = 0; i < size; i++){
				CreateEnemy(monster, false);
			}
		}
		CreateEnemy(myScreenData.AtLevelBossMonster, true);
	}

	//创建一个怪物并初始化它的属性
	void CreateEnemy(MonsterProperty monster, bool isboss){
		GameObject ga = Instantiate(monster.Model, transform.position, Quaternion.identity) as GameObject;
		ga.transform.parent = transform;
		ga.transform.localScale = monster.ModelScale;
		ga.name = monster.Name;
		ga.GetComponent<EnemyProperty>().InitProperty(monster.Level, monster.HPMultiply, monster.ATKMultiply, monster.DEFMultiply, isboss, myScreenData.Rank);
	}
}
