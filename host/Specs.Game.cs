// Scene setup for the game job: entries in the form of Scenes.BaseSpecs (a later entry for the same key wins).
public static partial class Scenes
{
    static readonly string[] GameSpecs =
    {
        // Backgrounds whose texture the code swaps hold an atlas of their own.
        "GameView.BackGroundImg UISprite &UIAtlas", "SlotsRewardMgr.BackGroundImg UISprite &UIAtlas",
        // The free-spin window shows one of its two panels, each with its count.
        "FreeSpinStart_pre.StartFreeSpinObj !", "FreeSpinStart_pre.MoreFreeSpinObj !",
        "FreeSpinStart_pre.FreeSpinNum ^StartFreeSpinObj", "FreeSpinStart_pre.FreeMoreNum ^MoreFreeSpinObj",
    };
}
