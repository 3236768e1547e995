/// <summary>
/// 窗口返回值
/// </summary>
public enum EM_AlertRetVal
{
    /// <summary>
    /// OK is 0; Cancel becomes 1 and forgo 2 implicitly.
    /// </summary>
    OK = 0,
    Cancel,
    forgo
}
