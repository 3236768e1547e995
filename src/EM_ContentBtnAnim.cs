/// <summary>
/// 内容选择界面 btn动画
/// </summary>
public enum EM_ContentBtnAnim
{
    /// <summary>
    /// Values run 0 to 3 in order: scanf, pos, al, caton.
    /// </summary>
    scanf = 0,
     pos,
    al,
     caton,
}
