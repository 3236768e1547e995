// Scene setup for the specials job: entries in the form of Scenes.BaseSpecs (a later entry for the same key wins).
public static partial class Scenes
{
    static readonly string[] SpecialSpecs =
    {
    };
}
