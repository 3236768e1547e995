/// <summary>
/// 锁定icon类型
/// </summary>
public enum EM_LockWildType
{
    /// <summary>
    /// No explicit values: None 0, NorWild 1, LongWild 2.
    /// </summary>
    None,
    NorWild,
    LongWild,
}
