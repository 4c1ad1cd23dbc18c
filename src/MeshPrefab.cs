/*
 * Holds a single Mesh reference, set on the prefab.
 */
using UnityEngine;

//头发Prefab所带的模型
public class MeshPrefab : MonoBehaviour {
	public Mesh mesh;
}
