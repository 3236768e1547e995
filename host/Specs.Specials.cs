// Scene setup for the specials job: entries in the form of Scenes.BaseSpecs (a later entry for the same key wins).
public static partial class Scenes
{
    static readonly string[] SpecialSpecs =
    {
        // The free-bet popup's tween chain: the middle piece, then the right one, then its closing animation.
        "FreeBet_pre.MidScale >OnMidEnd", "FreeBet_pre.RightScale >SatrtPlayFreeBetAnim",
    };
}
