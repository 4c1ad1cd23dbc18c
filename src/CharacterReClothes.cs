/*
 * Builds Resources paths from the character type and the body, hair-model and hair-texture
 * indexes, and loads the matching body prefab, hair mesh, hair texture and weapon prefab. Each
 * index setter wraps its value around and reloads the body prefab. In Start it reads the worn
 * weapon and saved type from the CharacterProperty on the same GameObject. Setting the type writes
 * it back to the CharacterProperty on the object named _InitCharacter. A weapon change is also
 * handed to CharacterAutoReClothes on CharacterProperty's CharacterPrefab when one is set.
 */
using UnityEngine;

public class CharacterReClothes : MonoBehaviour {
	/// <summary>
	/// 当前角色(开始界面使用)
	/// </summary>
	[HideInInspector]
	public GameObject AtCharacterPrefab;
	/// <summary>
	/// 当前角色的武器
	/// </summary>
	[HideInInspector]
	public GameObject AtCharacterWeaponModel;

	/// <summary>
	/// Found in Start; UpdateWeaponModel reads it, so that method needs Start to have run first.
	/// </summary>
	CharacterProperty myProperty;

	private int atCharacterIndex = 0;


	/// <summary>
	/// 编辑器字段-当前角色的编号值
	/// </summary>
	public int AtCharacterIndex {
		get { return atCharacterIndex; }
		set { 
			atCharacterIndex = value; 
			// Out-of-range values wrap to the other end: 8 or more becomes 0 and anything below 0
			// becomes 7, so stepping past either end cycles through 0 to 7.
			if(atCharacterIndex > 7)
				atCharacterIndex = 0;
			if(atCharacterIndex < 0)
				atCharacterIndex = 7;
			UpdateCharacterModel();
		}
	}

	private AtCharacterTypeEnum atCharacterType = AtCharacterTypeEnum.MJK_Man;
	/// <summary>
	/// 编辑器字段-当前角色的类型MJK_Man,MJK_Woman,SJS_Man,SJS_Woman
	/// 修改当前角色类型（修改时，并覆盖存储类型，）
	/// </summary> 
	public AtCharacterTypeEnum AtCharacterType {
		get { return atCharacterType; }
		set { 
			atCharacterType = value; 
			//切换类型时，覆盖当前player类型
			GameObject.Find("_InitCharacter").GetComponent<CharacterProperty>().CharacterType = value;
			UpdateCharacterModel();
		}
	}
	/// <summary>
	/// 编辑器字段-当前角色头发的编号值
	/// </summary>
	int hairModelIndex = 0;
	public int HairModelIndex {
		get { return hairModelIndex; }
		set { 
			hairModelIndex = value; 
			// Hair models cycle through 0 to 4: 5 becomes 0 and -1 becomes 4.
			if(hairModelIndex > 4)
				hairModelIndex = 0;
			if(hairModelIndex < 0)
				hairModelIndex = 4;
			UpdateCharacterModel();
		}
	}

	/// <summary>
	/// 编辑器字段-当前角色头发的纹理编号
	/// </summary>
	int hairTextureIndex = 0;
	public int HairTextureIndex {
		get { return hairTextureIndex; }
		set { 
			hairTextureIndex = value; 
			// Hair textures cycle through 0 to 5; like the other setters, this reloads the body
			// prefab, not the hair.
			if(hairTextureIndex > 5)
				hairTextureIndex = 0;
			if(hairTextureIndex < 0)
				hairTextureIndex = 5;
			UpdateCharacterModel();
		}
	}
	// Use this for initialization
	void Start () {

		// Must come first, because the branches below and UpdateWeaponModel all read myProperty.
		myProperty = gameObject.GetComponent<CharacterProperty>();
		
		if(myProperty.GetEquip(EquipTypeEnum.Weapon).EquipID!=0){

			if(myProperty.GetEquip(EquipTypeEnum.Weapon).EquipQuality == EquipQualityEnum.Orange){
				// An orange weapon writes the hair texture field directly, bypassing the wrapping
				// setter; level 30 gives 3.
				hairTextureIndex = myProperty.GetEquip(EquipTypeEnum.Weapon).EquipLevel/10;
				if(myProperty.GetEquip(EquipTypeEnum.Weapon).EquipLevel == 10)
					AtCharacterIndex = 1;
			}
		}else{
			AtCharacterIndex = 0;
		}

		// Whatever the branches above chose is then overridden: the type comes from the saved data
		// and the hair indexes are reset; the weapon model follows the worn weapon (none: level 0).
		AtCharacterType = myProperty.CharacterType;
		HairModelIndex = 0;
		HairTextureIndex = 0;
		UpdateWeaponModel(myProperty.GetEquip(EquipTypeEnum.Weapon).EquipLevel,myProperty.GetEquip(EquipTypeEnum.Weapon).EquipQuality);
	}
	/// <summary>
	/// 得到当前角色的头发模型
	/// </summary>
	/// <returns>The hair mesh.</returns>
	public Mesh GetHairMesh(){
		string prefabName = "CharacterModel/";
		// The path ends in the hair model index: MJK_Woman with index 2 loads
		// CharacterModel/MJK_Woman/HairModel/HairModel2. A type outside the four cases leaves only
		// the CharacterModel/ prefix.
		switch(AtCharacterType){
		case AtCharacterTypeEnum.MJK_Man:
			prefabName = prefabName+"MJK_Man/HairModel/"+"HairModel"+HairModelIndex;
			break;
		case AtCharacterTypeEnum.MJK_Woman:
			prefabName = prefabName+"MJK_Woman/HairModel/"+"HairModel"+HairModelIndex;
			break;
		case AtCharacterTypeEnum.SJS_Man:
			prefabName = prefabName+"SJS_Man/HairModel/"+"HairModel"+HairModelIndex;
			break;
		case AtCharacterTypeEnum.SJS_Woman:
			prefabName = prefabName+"SJS_Woman/HairModel/"+"HairModel"+HairModelIndex;
			break;
		}
		
		GameObject HairPrefab = Resources.Load(prefabName, typeof(GameObject)) as GameObject;
		// The loaded prefab is expected to carry a MeshPrefab component, whose mesh is returned.
		return HairPrefab.GetComponent<MeshPrefab>().mesh;
	}
	/// <summary>
	/// 得到当前角色头发的纹理
	/// </summary>
	/// <returns>The hair texture.</returns>
	public Texture2D GetHairTexture(){
		string prefabName = "CharacterModel/";
		switch(AtCharacterType){
		case AtCharacterTypeEnum.MJK_Man:
			// Texture names combine the model and texture indexes, so SJS_Man with model 1 and
			// texture 3 loads CharacterModel/SJS_Man/HairTexture/HairTexture1_3.
			prefabName = prefabName+"MJK_Man/HairTexture/"+"HairTexture"+HairModelIndex+"_"+hairTextureIndex.ToString();
			break;
		case AtCharacterTypeEnum.MJK_Woman:
			prefabName = prefabName+"MJK_Woman/HairTexture/"+"HairTexture"+HairModelIndex+"_"+hairTextureIndex.ToString();
			break;
		case AtCharacterTypeEnum.SJS_Man:
			prefabName = prefabName+"SJS_Man/HairTexture/"+"HairTexture"+HairModelIndex+"_"+hairTextureIndex.ToString();
			break;
		case AtCharacterTypeEnum.SJS_Woman:
			prefabName = prefabName+"SJS_Woman/HairTexture/"+"HairTexture"+HairModelIndex+"_"+hairTextureIndex.ToString();
			break;
		}
		
		return Resources.Load(prefabName, typeof(Texture2D)) as Texture2D;
	}

	/// <summary>
	/// 更新武器信息
	/// </summary>
	public void UpdateWeaponModel(int LV,EquipQualityEnum myQuality){
		string prefabName = "CharacterModel/Weapon/";

		// Level 0, which GetEquip gives for an empty weapon slot, picks Common/Weapon0. Orange
		// weapons step every 10 levels (level 20 gives Orange/Weapon2) and others every 5 (level
		// 15 gives Common/Weapon3).
		if(LV == 0){
			prefabName = prefabName + "Common/Weapon0";
		}
		else if(myQuality == EquipQualityEnum.Orange){
			prefabName = prefabName + "Orange/Weapon"+(LV/10).ToString();
		}
		else{
			prefabName = prefabName + "Common/Weapon"+(LV/5).ToString();
		}

		AtCharacterWeaponModel  = Resources.Load(prefabName, typeof(GameObject)) as GameObject;
		// The body prefab is reloaded and, when a CharacterPrefab exists, the new weapon prefab is
		// passed to its CharacterAutoReClothes.
		UpdateCharacterModel();
		if(myProperty.CharacterPrefab!=null)
			myProperty.CharacterPrefab.GetComponent<CharacterAutoReClothes>().SetCharacterWeaponModel(AtCharacterWeaponModel);
	}
	/// <summary>
	/// 更新当前角色的模型
	/// </summary>
	private void UpdateCharacterModel(){
		// Type MJK_Man with index 3 loads CharacterModel/MJK_Man/MJK_Man3.
		string prefabName = "CharacterModel/"+AtCharacterType.ToString()+"/"+AtCharacterType.ToString()+AtCharacterIndex.ToString();
		AtCharacterPrefab = Resources.Load(prefabName, typeof(GameObject)) as GameObject;
	}
}
