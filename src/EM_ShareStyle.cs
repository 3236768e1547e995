/// <summary>
/// Share kinds with implicit values: Same5 0, LevelUp 1, WinRace 2.
/// </summary>
public enum EM_ShareStyle
{
   Same5,
   LevelUp,
   WinRace,


}
