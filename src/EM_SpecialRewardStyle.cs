/// <summary>
/// 特殊奖励类型
/// </summary>
public enum EM_SpecialRewardStyle
{
    /// <summary>
    /// None is 0; MiniGame, freeSpin, JackPoint follow as 1, 2, 3.
    /// </summary>
    None = 0,
    MiniGame,
    freeSpin,
    JackPoint,
}
