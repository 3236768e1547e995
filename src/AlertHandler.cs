/// <summary>
/// 弹窗处理
/// </summary>
public interface AlertHandler
{
    /// <summary>
    /// Implementers show an alert; Parameter is optional and defaults to empty.
    /// </summary>
    void F_ShowAlert(string Parameter = "");
}
