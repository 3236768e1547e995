/// <summary>
/// 提示框处理
/// </summary>
public interface TipsHandler
{
    void F_ShowTip(string Parameter);
}
