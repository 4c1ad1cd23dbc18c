/*
 * Holds one flag, IsEnrage, hidden from the Inspector.
 */
using UnityEngine;

//怪物AI
public class EnemyAI : MonoBehaviour {
	[HideInInspector]
	public bool IsEnrage;//是否狂暴(Boss)
}
