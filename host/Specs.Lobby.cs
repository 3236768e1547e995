// Scene setup for the lobby job: entries in the form of Scenes.BaseSpecs (a later entry for the same key wins).
public static partial class Scenes
{
    static readonly string[] LobbySpecs =
    {
        // A tile's lock text, race figures and download bar sit inside the parts the tile shows or hides.
        "MissionBox_pre.ShowLockAnim ^LockObj", "MissionBox_pre.UnLockInfo ^LockObj",
        "MissionBox_pre.PoolNum ^RacePanel", "MissionBox_pre.PlayerNum ^RacePanel", "MissionBox_pre.CloseTime ^RacePanel",
        "MissionBox_pre.CloseSlider ^RacePanel", "MissionBox_pre.SliderFontImg ^RacePanel",
        "MissionBox_pre.NeedDownImg ^DownObj", "MissionBox_pre.DownLoadSlider ^DownObj",
        // The server's notice scrolls across the screen for some seconds before it goes.
        "PostInfo_pre.infoMoveAnim >MoveEnd duration=10",
    };
}
