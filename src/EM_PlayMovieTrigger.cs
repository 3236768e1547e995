/// <summary>
/// Movie triggers: None 0, then CombBlock, FreeSpin, Bonus as 1 to 3.
/// </summary>
public enum EM_PlayMovieTrigger
{
    None = 0,
    CombBlock,
    FreeSpin,
    Bonus,


}
