/// <summary>
/// 单个icon名称
/// </summary>
public enum EM_SoltsIconInfo
{
    /// <summary>
    /// NoSet is 0; icon_1 to icon_scattee take 1 to 13, icon_changeWild jumps to 15, and no member
    /// takes 14.
    /// </summary>
    NoSet = 0,
    icon_1 = 1,
    icon_2 = 2,
    icon_3 = 3,
    icon_4 = 4,
    icon_5 = 5,
    icon_6 = 6,
    icon_7 = 7,
    icon_8 = 8,
    icon_9 = 9,
    icon_10 = 10,
    icon_wild = 11,
    icon_bonus = 12,
    icon_scattee = 13,
    icon_changeWild = 15,
}
