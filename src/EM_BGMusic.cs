/// <summary>
/// 背景音乐类型
/// </summary>
public enum EM_BGMusic
{
    /// <summary>
    /// None sits at -1, below gameBG, which is 0.
    /// </summary>
    None = -1,
    gameBG = 0,
    
}
