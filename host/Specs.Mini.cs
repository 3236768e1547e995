// Scene setup for the mini job: entries in the form of Scenes.BaseSpecs (a later entry for the same key wins).
public static partial class Scenes
{
    static readonly string[] MiniSpecs =
    {
        // Boards and pictures whose texture the code swaps hold an atlas of their own.
        "MiniPlayMgr.Img_PlayBG UISprite &UIAtlas", "RedoubleView.BackGroundImg UISprite &UIAtlas",
        "AddMutilNum_pre.ChangeImg UISprite &UIAtlas", "InfoAddMulit_pre.ChangeImg UISprite &UIAtlas",
    };
}
