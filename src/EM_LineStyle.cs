/// <summary>
/// 连线类型
/// </summary>
public enum EM_LineStyle
{
    /// <summary>
    /// center is 1; down becomes 2 and top 3 implicitly.
    /// </summary>
    center = 1,
    down,
    top,
}
