/// <summary>
/// Three shop entry points: Main zero, TopUpCoins one, TopUpDiamonds two.
/// </summary>
public enum ShopOpenedFrom
{
    Main,
    TopUpCoins,
    TopUpDiamonds,
}
