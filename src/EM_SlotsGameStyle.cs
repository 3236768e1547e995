/// <summary>
/// 游戏类型
/// </summary>
public enum EM_SlotsGameStyle
{
    /// <summary>
    /// Explicit values 0 to 6, each set by hand in order.
    /// </summary>
    None = 0,
    LongIcon = 1,
    WildChange = 2,
    freeLockWild = 3,
    combinedIcon = 4,
    wildReal = 5,
    standWild = 6,
}
