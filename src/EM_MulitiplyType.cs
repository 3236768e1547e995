/// <summary>
/// Multiplier kinds whose values equal their factor: 1, 2, 3, 5.
/// </summary>
public enum EM_MulitiplyType
{
    Mulitiply_1=1,
    Mulitiply_2,
    Mulitiply_3,
    Mulitiply_5 = 5,
    

}
