/// <summary>
/// 抽奖结果
/// </summary>
public enum EM_RewardStyle
{
    /// <summary>
    /// Implicit values from 0: noReward up to goldAndSpecial at 4.
    /// </summary>
    noReward,
    goldReward,
    multiGoldReward,
    SpecialReward,
    goldAndSpecial,
}
