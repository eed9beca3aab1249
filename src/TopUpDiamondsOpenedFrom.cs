/// <summary>
/// Three entry points: Main zero, TopUpCoins one, Shop two.
/// </summary>
public enum TopUpDiamondsOpenedFrom
{
    Main,
    TopUpCoins,
    Shop,
}
