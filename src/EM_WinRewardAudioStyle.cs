/// <summary>
/// 奖励声音音效类型
/// </summary>
public enum EM_WinRewardAudioStyle
{
    /// <summary>
    /// smallWin is 0 and midWin follows as 1.
    /// </summary>
    smallWin=0,
    midWin,
}
