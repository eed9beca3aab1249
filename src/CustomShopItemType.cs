/// <summary>
/// Three kinds of shop item, numbered zero to two explicitly.
/// </summary>
public enum CustomShopItemType
{
    coinsItem = 0,
    diamondsItem = 1,
    piggyBankItem = 2
}
