/// <summary>
/// Effect kinds: none is 0 and NorBtnEff follows as 1.
/// </summary>
public enum EM_EffectType
{
    none = 0,
    NorBtnEff,
}
