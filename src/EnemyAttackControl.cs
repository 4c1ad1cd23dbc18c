/*
 * On death, broadcasts the monster's Exp as AddExp, passes the level for a boss, and destroys the
 * monster.
 */
using UnityEngine;

//怪物死亡处理
public class EnemyAttackControl : MonoBehaviour {

	//死亡: 角色获得经验,Boss死亡则通关
	public void Death(){
		EnemyProperty myProperty = GetComponent<EnemyProperty>();
		Messenger.Broadcast<int>("AddExp", myProperty.Exp);
		if(myProperty.IsBoss){
			GameObject.Find("ControlScript").GetComponent<PassLevelControlUI>().PassLevel();
		}
		Destroy(gameObject);
	}
}
