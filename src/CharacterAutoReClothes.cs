using UnityEngine;

/// <summary>
/// On the spawned hero: holds a copy of the weapon model in the hand, in place of the one before.
/// </summary>
public class CharacterAutoReClothes : MonoBehaviour {
	public Transform WeaponPosi;//手的位置

	private GameObject AtWeapon;

	public void SetCharacterWeaponModel(GameObject weaponModel){
		if(AtWeapon != null) Destroy(AtWeapon);
		AtWeapon = Instantiate(weaponModel, Vector3.zero, Quaternion.identity) as GameObject;
		AtWeapon.transform.parent = WeaponPosi;
		AtWeapon.transform.localPosition = Vector3.zero;
	}
}
