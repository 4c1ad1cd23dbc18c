/**
 * 角色技能枚举
 *  Skill1:挡反
		Skill2:分射
		Skill3:金弹
		Skill4:小剑
		Skill5,剑斩
		Skill6:横斩
		Skill7:刃波
 * 
 * */
public enum CharacterSkillEnum
{
    /// <summary>
    /// Skill numbers in the header comment are one above these values.
    /// </summary>
    Skill1 = 0,
    Skill2 = 1,
    Skill3 = 2,
    Skill4 = 3,
    Skill5 = 4,
    Skill6 = 5,
    Skill7 = 6
};
