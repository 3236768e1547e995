// Scene setup for the login job: entries in the form of Scenes.BaseSpecs (a later entry for the same key wins).
public static partial class Scenes
{
    static readonly string[] LoginSpecs =
    {
    };
}
