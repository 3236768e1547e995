/// <summary>
/// Mini-game kinds: None is 0, then four select kinds 1 to 4.
/// </summary>
public enum EM_MiniGameType
{
    None = 0,
    Selectlimit =1,
    SelectSame =2,
    SelectPickNum =3,
    SelectMutli =4,
}
