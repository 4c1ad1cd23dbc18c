/**
 * 基础属性 力量,智力,敏捷,体质,意志
 * */
public enum BasePropertyEnum
{
    /// <summary>
    /// Five attributes numbered 0 to 4 in the header comment's order.
    /// </summary>
    Might = 0,
    Wit=1,
    Nimbleness=2,
    Consituion=3,
    Willpower=4
};
