/*
 * Describes one equipment item and can generate it at random from a type, level and quality.
 * InitEquip sets the price and icon name, then a per-type setter reads name and stat cells through
 * ExcelRead. Rows are picked from level and quality, and stat columns at random within a per-type
 * range; a cell such as "a~b" becomes a random value between a and b. AssignEquip copies another
 * item field by field, which CharacterProperty uses to store worn items. The remaining helpers map
 * column numbers and property names to enum names and display labels, and log an item.
 */
using UnityEngine;
using System.Globalization;

public class  Equip  : MonoBehaviour
{
	/// <summary>
	/// 装备的ID
	/// </summary>
	public int EquipID;
	/// <summary>
	/// 装备类型 手套，鞋子，上衣，下衣，护腕，项链。。。
	/// </summary>
	public EquipTypeEnum EquipType;
	/// <summary>
	/// 装备等级
	/// </summary>
	public int EquipLevel;
	/// <summary>
	/// 装备品质 白，蓝，紫，橙
	/// </summary>
	public EquipQualityEnum EquipQuality;
	/// <summary>
	/// 装备名称
	/// </summary>
	public string EquipName;
	/// <summary>
	/// 装备图片名称，ui库中得图片
	/// </summary>
	public string EquipSpriteIconName;
	/// <summary>
	/// 装备说明
	/// </summary>
	public string Explain;
	/// <summary>
	/// 附加属性名称链表
	/// </summary>
	public string[] EquipSecondPropertyName;
	/// <summary>
	/// 附加属性值
	/// </summary>
	public float[] EquipSecondPropertyValue;
	/// <summary>
	///攻击力一定吗,通用的属性
	/// </summary>
	public string[] EquipFixedPropertyName = new string[2];
	/// <summary>
	///攻击力一定吗,通用的属性附加值
	/// </summary>
	public float[] EquipFixedPropertyValue = new float[2];
	/// <summary>
	/// 价格
	/// </summary>
	public int BuyPrice;
	/// <summary>
	/// 出售价格
	/// </summary>
	public int SellPrice;
	/// <summary>
	/// 是否被装备上
	/// </summary>
	public bool IsFitOut;
	//属性个数
	int PropertySize = 0;
	//从excel表中读数据的条目
	int FixedIndexY=0;
	//从excel表中读数据的属性范围
	int SecondPropertyIndexXBegin = 0;
	/// <summary>
	/// PropertySize is the count of secondary properties, FixedIndexY is the table row of the stat
	/// values, and the Begin/End pair is the inclusive column range that random picks draw from.
	/// </summary>
	int SecondPropertyIndexXEnd=0;
	/// <summary>
	///初始化装备信息 
	/// </summary>
	public void InitEquip(EquipTypeEnum myEquipType,int MyEquipLevel,EquipQualityEnum MyEquipQuality){
		// Type, level and quality must be set first, because SetPrice, SetIconName and the
		// per-type setters all read them; EquipID is not assigned here.
		EquipType = myEquipType;
		EquipLevel =  MyEquipLevel;
		EquipQuality = MyEquipQuality;
		SetPrice();
		SetIconName();
		// SellPrice is half of BuyPrice, truncated (751 gives 375), so SetPrice has to run before
		// it.
		SellPrice = (int)(BuyPrice *0.5f);
		// A type not listed here leaves the name and properties unset.
		switch(myEquipType){
		case EquipTypeEnum.Weapon: SetWeapon();break;
		case EquipTypeEnum.Jacket: SetJacket();break;
		case EquipTypeEnum.Pants: SetPants();break;
		case EquipTypeEnum.Shoes : SetShoes();break;
		case EquipTypeEnum.Wristband : SetWristband();break;
		case EquipTypeEnum.Necklace : SetNecklace();break;
		}
	}
	/// <summary>
	/// 装备赋值
	/// </summary>
	public void AssignEquip(Equip myEquip){
		EquipID = myEquip.EquipID;
		EquipType = myEquip.EquipType;
		EquipLevel =  myEquip.EquipLevel;
		EquipQuality = myEquip.EquipQuality;
		EquipName = myEquip.EquipName;
		EquipSpriteIconName = myEquip.EquipSpriteIconName;
		Explain = myEquip.Explain;
		// The fixed arrays are copied into this item's existing arrays, while the secondary ones
		// below are allocated afresh at the source's length. A null secondary array in the source
		// leaves this item's current one in place.
		for(int i=0;i<myEquip.EquipFixedPropertyName.Length;i++){
			EquipFixedPropertyName[i] = myEquip.EquipFixedPropertyName[i];
		}
		for(int i=0;i<myEquip.EquipFixedPropertyValue.Length;i++){
			EquipFixedPropertyValue[i] = myEquip.EquipFixedPropertyValue[i];
		}
		if(myEquip.EquipSecondPropertyName!=null){
			EquipSecondPropertyName = new string[myEquip.EquipSecondPropertyName.Length];
			for(int i=0;i<myEquip.EquipSecondPropertyName.Length;i++){
				EquipSecondPropertyName[i] = myEquip.EquipSecondPropertyName[i];
			}
		}
		if(myEquip.EquipSecondPropertyValue!=null){
			EquipSecondPropertyValue = new float[myEquip.EquipSecondPropertyValue.Length];
			for(int i=0;i<myEquip.EquipSecondPropertyValue.Length;i++){
				EquipSecondPropertyValue[i] = myEquip.EquipSecondPropertyValue[i];
			}
		}
		BuyPrice = myEquip.BuyPrice;
		SellPrice = myEquip.SellPrice;
		IsFitOut = myEquip.IsFitOut;
		
		// The private table indexes are copied too, which is allowed because both objects are
		// Equip.
		PropertySize = myEquip.PropertySize;
		
		FixedIndexY = myEquip.FixedIndexY;
		SecondPropertyIndexXBegin = myEquip.SecondPropertyIndexXBegin;
		SecondPropertyIndexXEnd  =  myEquip.SecondPropertyIndexXEnd;
	}
	/// <summary>
	/// 设置图片名称
	/// </summary>
	void SetIconName(){


		// Exactly one of the four checks matches, by weapon or not and orange or not. An orange
		// non-weapon at level 20 gets "20_", the letter B (level/10 - 1 counted from 'A') and the
		// type number; a common weapon at level 15 gets CommonWeapon3.
		if(EquipType!=EquipTypeEnum.Weapon && EquipQuality!= EquipQualityEnum.Orange){
			EquipSpriteIconName = EquipLevel.ToString()+"_"+(int)EquipType;
		}

		if(EquipType!=EquipTypeEnum.Weapon && EquipQuality == EquipQualityEnum.Orange){
			EquipSpriteIconName = EquipLevel.ToString()+"_"+(char)(EquipLevel/10-1+(int)'A')+(int)EquipType;
		}

		if(EquipType==EquipTypeEnum.Weapon && EquipQuality!= EquipQualityEnum.Orange){
			EquipSpriteIconName = "CommonWeapon"+EquipLevel/5;
		}

		if(EquipType==EquipTypeEnum.Weapon && EquipQuality== EquipQualityEnum.Orange){
			EquipSpriteIconName = "OrangeWeapon"+EquipLevel/10;
		}


	}
	/// <summary>
	/// 设置价格
	/// </summary>
	void SetPrice(){
		if(EquipQuality == EquipQualityEnum.White){
			// Random.Range with ints excludes its upper bound, so a White level 10 item costs 750
			// to 799.
			BuyPrice = UnityEngine.Random.Range(EquipLevel*55+200,EquipLevel*60+200);
		}else if(EquipQuality == EquipQualityEnum.Blue)
		{
			BuyPrice = UnityEngine.Random.Range(EquipLevel*80+200,EquipLevel*90+200);
		}else if(EquipQuality == EquipQualityEnum.PurPle)
		{

			BuyPrice = UnityEngine.Random.Range(EquipLevel*400+200,EquipLevel*450+200);
		}else{
			// Any quality other than White, Blue and PurPle, including Orange and Red, uses this
			// highest band.
			BuyPrice = UnityEngine.Random.Range(EquipLevel*500+200,EquipLevel*600+200);
		}
	}
	/// <summary>
	/// 设置武器
	/// </summary>
	void  SetWeapon (){
		//从第几行读列数

		int pIndex1=0;
		int pIndex2=0;
		// pIndex1 and pIndex2 are the table columns for the Might and GJL fixed values, and they
		// differ by quality.
		if(EquipQuality == EquipQualityEnum.White){

			pIndex1 = 4;pIndex2 = 7;
			// White, Blue and PurPle use one row per 5 levels starting at row 1 (level 15 reads
			// row 4). Orange and Red use one row per 10 levels from row 20 (level 20 reads row
			// 22).
			FixedIndexY  = EquipLevel/5+1;
			
		}
		else if(EquipQuality == EquipQualityEnum.Blue){      		

			pIndex1 = 5;pIndex2 = 8;
			FixedIndexY  = EquipLevel/5+1;
						
		}
		else if(EquipQuality == EquipQualityEnum.PurPle){

			// PurPle gets 1 to 3 secondary properties, because the int upper bound is excluded.
			pIndex1 = 6;pIndex2 = 9;PropertySize = UnityEngine.Random.Range(1,4);
			FixedIndexY  = EquipLevel/5+1;
			SecondPropertyIndexXBegin = 10;SecondPropertyIndexXEnd  = 13;

		}
		else if(EquipQuality == EquipQualityEnum.Orange){
			
			pIndex1 = 4;pIndex2 = 5;PropertySize = 4;
			FixedIndexY  = EquipLevel/10+20;
			SecondPropertyIndexXBegin = 6;SecondPropertyIndexXEnd = 9;

		}
		else if(EquipQuality == EquipQualityEnum.Red){
			
			pIndex1 = 4;pIndex2 = 5;PropertySize = 5;
			FixedIndexY  = EquipLevel/10+20;
			SecondPropertyIndexXBegin = 6;SecondPropertyIndexXEnd = 9;
			
		}

		// Column 0 of the row holds the name and column 3 the description.
		EquipName = ExcelRead.ReadExcel(0,FixedIndexY);
		
		Explain = ExcelRead.ReadExcel(3,FixedIndexY);
		EquipFixedPropertyName[0] = BasePropertyEnum.Might.ToString();

		
		EquipFixedPropertyValue[0] = TweenMaxMinProperty(ExcelRead.ReadExcel(pIndex1,FixedIndexY));
		
		EquipFixedPropertyName[1] = SecondPropertyEnum.GJL.ToString();
		
		EquipFixedPropertyValue[1] = TweenMaxMinProperty(ExcelRead.ReadExcel(pIndex2,FixedIndexY));
		// White and Blue weapons leave the secondary arrays as they were; other qualities get
		// PropertySize random picks.
		if(EquipQuality != EquipQualityEnum.White && EquipQuality != EquipQualityEnum.Blue){

			EquipSecondPropertyName = new string[PropertySize];
			EquipSecondPropertyValue = new float[PropertySize];
			
			for(int i=0;i<PropertySize;i++){
				// The column is drawn from Begin to End inclusive. Its offset from Begin chooses
				// the name (0 GJL, 1 Might, 2 PTGJSD, 3 MZ), the same column supplies the value,
				// and repeats are possible.
				int tempIndex = UnityEngine.Random.Range(SecondPropertyIndexXBegin,SecondPropertyIndexXEnd+1); 
			    string tempPropertyName = string.Empty;

				if(tempIndex == SecondPropertyIndexXBegin){
					tempPropertyName = SecondPropertyEnum.GJL.ToString();
				}
				
				if(tempIndex == SecondPropertyIndexXBegin+1){
					tempPropertyName = BasePropertyEnum.Might.ToString();
				}
				
				if(tempIndex == SecondPropertyIndexXBegin+2){
					tempPropertyName = SecondPropertyEnum.PTGJSD.ToString();
				}
				
				if(tempIndex == SecondPropertyIndexXBegin+3){
					tempPropertyName = SecondPropertyEnum.MZ.ToString();
				}

				EquipSecondPropertyName[i] = tempPropertyName;
				EquipSecondPropertyValue[i] = TweenMaxMinProperty(ExcelRead.ReadExcel(tempIndex,FixedIndexY));
				
			}
		}
		
	}
	/// <summary>
	/// 设置上装，其他相同
	/// </summary>
	void SetJacket(){
		// The name row depends on quality: orange items read column 3 of row level/10+35, all
		// others column 0 of row level/5+31. A White level 10 jacket therefore takes its name from
		// row 33.
		int pXIndex = EquipQuality == EquipQualityEnum.Orange? 3:0;
		//行
		int FixedIndex = (EquipQuality == EquipQualityEnum.Orange? EquipLevel/10+35 : EquipLevel/5+31);
		EquipName = ExcelRead.ReadExcel(pXIndex, FixedIndex )+"上装";
		// Jackets and pants draw from columns 1 to 2, shoes 8 to 11, wristbands 3 to 7 and
		// necklaces 12 to 17; JudegPropertyName turns these columns into names.
		SecondPropertyIndexXBegin = 1;
		SecondPropertyIndexXEnd = 2;
		SetAnyEquip();
	}
	/// <summary>
	/// 设置下装，其他相同
	/// </summary>
	void SetPants(){
		int pXIndex = EquipQuality == EquipQualityEnum.Orange? 3:0;
		int FixedIndex = EquipQuality == EquipQualityEnum.Orange? EquipLevel/10+35 : EquipLevel/5+31;
		EquipName = ExcelRead.ReadExcel(pXIndex, FixedIndex )+"下装";
		SecondPropertyIndexXBegin = 1;
		SecondPropertyIndexXEnd = 2;
		SetAnyEquip();
	}
	/// <summary>
	/// 设置鞋子，其他相同
	/// </summary>
	void SetShoes(){
		int pXIndex = EquipQuality == EquipQualityEnum.Orange? 3:0;
		int FixedIndex = EquipQuality == EquipQualityEnum.Orange? EquipLevel/10+35 : EquipLevel/5+31;
		EquipName = ExcelRead.ReadExcel(pXIndex, FixedIndex )+"鞋子";
		SecondPropertyIndexXBegin = 8;
		SecondPropertyIndexXEnd = 11;
		SetAnyEquip();
	}
	/// <summary>
	/// 设置护腕，其他相同
	/// </summary>
	void SetWristband(){
		int pXIndex = EquipQuality == EquipQualityEnum.Orange? 3:0;
		int FixedIndex = EquipQuality == EquipQualityEnum.Orange? EquipLevel/10+35 : EquipLevel/5+31;
		EquipName = ExcelRead.ReadExcel(pXIndex, FixedIndex )+"护腕";
		SecondPropertyIndexXBegin = 3;
		SecondPropertyIndexXEnd = 7;
		SetAnyEquip();
	}
	/// <summary>
	/// 设置项链，其他相同
	/// </summary>
	void SetNecklace(){
		int pXIndex = EquipQuality == EquipQualityEnum.Orange? 3:0;
		int FixedIndex = EquipQuality == EquipQualityEnum.Orange? EquipLevel/10+35 : EquipLevel/5+31;
		EquipName = ExcelRead.ReadExcel(pXIndex, FixedIndex )+"项链";
		SecondPropertyIndexXBegin = 12;
		SecondPropertyIndexXEnd = 17;
		SetAnyEquip();
	}
	/// <summary>
	/// 设置除武器外的装备
	///  EquipFixedPropertyName
	/// </summary>
	void SetAnyEquip(){

		//设置条目，Y值
		switch(EquipQuality){
			// Stat rows per quality: White starts at row 51, Blue at 71, Purple at 91 (one row per
			// 5 levels), Orange and Red at 111 (one per 10), as for weapons. For example, Blue level
			// 10 is row 73.
			case EquipQualityEnum.White: FixedIndexY = EquipLevel/5+51;break;
			case EquipQualityEnum.Blue: FixedIndexY = EquipLevel/5+71;break;
			case EquipQualityEnum.PurPle: FixedIndexY = EquipLevel/5+91;break;
			case EquipQualityEnum.Orange: case EquipQualityEnum.Red: FixedIndexY = EquipLevel/10+111;break;
		}
		
		int tempIndex1 = UnityEngine.Random.Range(SecondPropertyIndexXBegin,SecondPropertyIndexXEnd+1);
		int tempIndex2 = UnityEngine.Random.Range(SecondPropertyIndexXBegin,SecondPropertyIndexXEnd+1);

		// Both fixed properties are drawn independently from the type's column range, so they can
		// name the same property twice.
		EquipFixedPropertyName[0] =  JudegPropertyName(tempIndex1);
		EquipFixedPropertyValue[0] =  TweenMaxMinProperty(ExcelRead.ReadExcel(tempIndex1,FixedIndexY));

		EquipFixedPropertyName[1]   = JudegPropertyName(tempIndex2);
		EquipFixedPropertyValue[1]  =  TweenMaxMinProperty(ExcelRead.ReadExcel(tempIndex2,FixedIndexY));


		if(EquipQuality == EquipQualityEnum.PurPle){
			// Counts match those for weapons: PurPle 1 to 3, Orange 4, Red 5.
			PropertySize = UnityEngine.Random.Range(1,4);
		}else if(EquipQuality == EquipQualityEnum.Orange){
			PropertySize = 4;
		}else if(EquipQuality == EquipQualityEnum.Red){
			PropertySize = 5;
		}else{
			PropertySize = 0;
		}


		// White and Blue set PropertySize to 0 and get empty arrays.
		EquipSecondPropertyName = new string[PropertySize];
		EquipSecondPropertyValue = new float[PropertySize];

		for(int i=0;i<PropertySize;i++){
			tempIndex1 =  UnityEngine.Random.Range(SecondPropertyIndexXBegin,SecondPropertyIndexXEnd+1);
			tempIndex2 =  UnityEngine.Random.Range(SecondPropertyIndexXBegin,SecondPropertyIndexXEnd+1);
			// Each secondary property takes its name and value from the same random column.
			EquipSecondPropertyName[i] = JudegPropertyName(tempIndex1);
			EquipSecondPropertyValue[i] =   TweenMaxMinProperty(ExcelRead.ReadExcel(tempIndex1,FixedIndexY));
		}
	}
	/// <summary>
	/// 表格为浮点数的属性
	/// </summary>
	public bool PropertyIsFloat(string P_name){
		// True for the five secondary properties BJ, HB, MZ, PTGJSD and YDSD; every other name,
		// base properties included, gives false.
		if(P_name == SecondPropertyEnum.BJ.ToString()||
		   P_name == SecondPropertyEnum.HB.ToString() ||
		   P_name == SecondPropertyEnum.MZ.ToString() ||
		   P_name == SecondPropertyEnum.PTGJSD.ToString()||
		   P_name == SecondPropertyEnum.YDSD.ToString()
		   ){
			return true;
		}
		return false;
	}
	/// <summary>
	/// 判断属性名称
	/// </summary>
	private string JudegPropertyName(int x){
		// Maps a table column to a property name, and several columns share a name (5 and 9 both
		// give MZ). Every column from 1 to 17, which covers all the per-type ranges, has a match;
		// any other number gives an empty string.
		if (x == 14)
			return BasePropertyEnum.Might.ToString ();
		if (x == 12)
			return BasePropertyEnum.Wit.ToString ();
		if (x == 11)
			return BasePropertyEnum.Nimbleness.ToString ();
		if (x == 1 || x == 15)
			return BasePropertyEnum.Consituion.ToString ();
		if (x == 4 || x == 13)
			return BasePropertyEnum.Willpower.ToString ();
		if (x == 17)
			return SecondPropertyEnum.BJ.ToString ();
		if (x == 8)
			return SecondPropertyEnum.HB.ToString ();
		if (x == 9 || x == 5)
			return SecondPropertyEnum.MZ.ToString ();
		if (x == 7)
			return SecondPropertyEnum.GJL.ToString ();
		if (x == 2 || x == 3)
			return SecondPropertyEnum.FYL.ToString ();
		if (x == 16 || x == 6)
			return SecondPropertyEnum.PTGJSD.ToString ();
		if (x == 10)
			return SecondPropertyEnum.YDSD.ToString ();

		return string.Empty;
	}
	//属性方法
	/// <summary>
	/// 属性转换
	/// </summary>
	private float TweenMaxMinProperty(string str){
		
		string maxStr = string.Empty;
		string minStr = string.Empty;
		int i = 0;
		// Characters before the first '~' form the minimum and the rest the maximum, so "2.5~4"
		// gives a random float between 2.5 and 4. A cell "6" has no '~', so both parts are "6" and
		// the result is 6.
		for(;i<str.Length && str[i] != '~';i++){
			minStr += str[i];
		}
		// With no '~' the index is already at the end, so the increment and the second loop add
		// nothing.
		if( i == str.Length){
			maxStr = minStr;
		}
		i++;
		for(;i<str.Length;i++){
			maxStr += str[i];
		}
		// The table writes decimals with a dot whatever the device's language.
		if(minStr == maxStr)
			return float.Parse(maxStr, CultureInfo.InvariantCulture);
		return (minStr == maxStr?
		        float.Parse(maxStr, CultureInfo.InvariantCulture):UnityEngine.Random.Range(float.Parse (minStr, CultureInfo.InvariantCulture),float.Parse(maxStr, CultureInfo.InvariantCulture)));
		
	}
	/// <summary>
	/// 装备信息输出（调试）
	/// </summary>
	public void DebugEquip(){
		// Logs each field on its own line, showing property names through ConvertPropertyName; the
		// secondary list is skipped when null.
		Debug.Log ("类型："+EquipType);
		Debug.Log ("名称："+EquipName);
		Debug.Log ("品质："+EquipQuality);
		Debug.Log ("等级："+EquipLevel);
		Debug.Log ("说明："+Explain);
		string bIsFitOut = IsFitOut? "是":"否";
		Debug.Log ("是否装备上："+bIsFitOut);
		Debug.Log ("ID："+EquipID);
		for(int i=0;i<EquipFixedPropertyName.Length;i++){
			Debug.Log("固定属性---"+ConvertPropertyName(EquipFixedPropertyName[i])+":"+EquipFixedPropertyValue[i]);
		}
		if(EquipSecondPropertyName != null){
			for(int i=0;i<EquipSecondPropertyName.Length;i++){
				Debug.Log("附加属性---"+ConvertPropertyName(EquipSecondPropertyName[i])+":"+EquipSecondPropertyValue[i]);
			}
		}
		
	}
	/// <summary>
	/// 转换属性名称
	/// </summary>
	public string ConvertPropertyName(string x){
		// Turns a property enum name into its Chinese display label, or an empty string for any
		// other text.
		if (x == BasePropertyEnum.Might.ToString ())
			return "力量";
		if (x == BasePropertyEnum.Wit.ToString ())
			return "智力";
		if (x == BasePropertyEnum.Nimbleness.ToString ())
			return "敏捷";
		if (x == BasePropertyEnum.Consituion.ToString ())
			return "体质";
		if (x == BasePropertyEnum.Willpower.ToString ())
			return "精神";
		if (x == SecondPropertyEnum.BJ.ToString())
			return "暴击";
		if (x == SecondPropertyEnum.HB.ToString() )
			return "回避";
		if (x == SecondPropertyEnum.MZ.ToString())
			return "命中";
		if (x == SecondPropertyEnum.GJL.ToString())
			return "攻击力";
		if (x == SecondPropertyEnum.FYL.ToString ())
			return "防御力";
		if (x == SecondPropertyEnum.PTGJSD.ToString())
			return "普通攻击速度";
		if (x == SecondPropertyEnum.YDSD.ToString())
			return "移动速度";
		return string.Empty;
	}
	
}
