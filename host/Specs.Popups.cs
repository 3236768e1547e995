// Scene setup for the popups job: entries in the form of Scenes.BaseSpecs (a later entry for the same key wins).
public static partial class Scenes
{
    static readonly string[] PopupSpecs =
    {
    };
}
