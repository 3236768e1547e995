/// <summary>
/// 普通中奖动画信息
/// </summary>
public enum EM_WinRewardAnimStyle
{
    /// <summary>
    /// smallWin is 0, then bigWin is 1 and megaWin 2.
    /// </summary>
    smallWin=0,
    bigWin,
    megaWin,
}
