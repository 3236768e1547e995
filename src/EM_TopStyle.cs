/// <summary>
/// Top list kinds: None 0, then LvTop, BestWin, WinRatio, Contests 1 to 4.
/// </summary>
public enum EM_TopStyle
{
    None = 0,
     LvTop ,
     BestWin,
     WinRatio,
     Contests,
}
