/*
 * Gives each non-boss enemy a floating health bar under CreatePosi and spawns damage text at that
 * point. For bosses barScript stays null, so every bar call is guarded by isboss. EnemyProperty is
 * read from the parent object, so this component must sit on a child of the enemy.
 */
using UnityEngine;

//血条和头顶伤害信息控制
public class HPTextControl : MonoBehaviour {
	public GameObject HDBarGa;//血条Prefab
	public GameObject HDTextGa;//头顶伤害信息Prefab
	public Transform CreatePosi;//创建位置
	[HideInInspector]
	public Color nameColor = Color.white;//名字的颜色

	private HPBarUI barScript;//血条脚本实例
	private bool isboss;//是不是boss

	private void Start () {
		isboss = transform.parent.GetComponent<EnemyProperty>().IsBoss;
		if(!isboss){
			GameObject ga = Instantiate(HDBarGa, Vector3.zero, Quaternion.identity) as GameObject;
			barScript = ga.GetComponent<HPBarUI>();
			ga.transform.parent = CreatePosi;
			ga.name = "Bar";
			ga.transform.localPosition = Vector3.zero;
			// nameColor is applied only here, so it must be set before Start runs.
			barScript.LaName.color = nameColor;
			barScript.InitBarName(transform.parent.name, transform.parent.GetComponent<EnemyProperty>().Level);
		}
	}

	private void Update(){
		if(!isboss){
			// Passes the y component of the parent's rotation quaternion; HPBarUI looks only at
			// its sign.
			barScript.UpdateRota(transform.parent.transform.localRotation.y);
		}
	}

	//血条更新
	public void UpdateBar(int atValue,int maxValue){
		if(!isboss){
			barScript.UpdateBar(atValue, maxValue);
		}
	}

	//游戏内创建伤害信息
	public void InstanceText(string hdValue, Color color){
		GameObject ga = Instantiate(HDTextGa, Vector3.zero, Quaternion.identity) as GameObject;
		ga.transform.parent = CreatePosi;
		ga.transform.localPosition = Vector3.zero;
		// Parenting places the text at CreatePosi. Unparenting then leaves it there so it does not
		// follow the enemy afterwards.
		ga.transform.parent = null;
		ga.name = "HDText";
		ga.GetComponent<HPTextUI>().InitHDText(hdValue, color);
	}
}
