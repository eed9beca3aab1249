/// <summary>
/// Eight purchase types with explicit values, PiggyBank zero through SpecialOffer seven.
/// </summary>
public enum InAppTypes
{
    PiggyBank = 0,
    DiamondsInapp0 = 1,
    DiamondsInapp1 = 2,
    DiamondsInapp2 = 3,
    DiamondsInapp3 = 4,
    DiamondsInapp4 = 5,
    DiamondsInapp5 = 6,
    SpecialOffer = 7,
};
