/// <summary>
/// Race info choices: None 0, Reward 1, Rank 2, History 3.
/// </summary>
public enum EM_ShowRaceInfo
{
    None = 0,
    Reward = 1,
    Rank,
    History,
}
