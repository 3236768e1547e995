/// <summary>
/// Chooses which alerts follow a not-enough-coins error; values start at 1.
/// </summary>
public enum EM_NotEnoughType
{
    ShopAndActive = 1,
    OnlyActive,
    OnlyShop,
}
