/*
 * A shop item asset made from the editor menu, holding an amount, price, price text, type, bonus
 * amount and flags for most popular, best value and ad removal. Every value is read through a
 * getter, and only the price text has a setter.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

[CreateAssetMenu(fileName = "shopItem", menuName = "CardTemplate/ShopItem", order = 2)]
public class CustomShopItemSO : ScriptableObject
{
    [SerializeField] private string itemName;
    [SerializeField] int amount;
    [SerializeField] float price;
    [SerializeField] private bool mostPopular = false;
    [SerializeField] private bool bestValue = false;
    [SerializeField] private bool removeAds = false;
    [SerializeField] private float bonusAmount = 0;
    [SerializeField] CustomShopItemType type;
    [SerializeField] string priceText;

    public int GetAmount()
    {
        return amount;
    }
    public float GetPrice()
    {
        return price;
    }
    public string GetPriceText()
    {
        return priceText;
    }
    public bool IsMostPopular()
    {
        return mostPopular;
    }

    public bool DoesItRemoveAds()
    {
        return removeAds;
    }

    public bool IsBestValue()
    {
        return bestValue;
    }

    public float GetBonusAmount()
    {
        return bonusAmount;
    }
    public CustomShopItemType GetTypeOfItem()
    {
        return type;
    }

    /// <summary>
    /// Overwrites the serialized text, so every reader of this shared asset sees the new value
    /// afterwards.
    /// </summary>
    public void SetPriceText(string txt)
    {
        priceText = txt;
    }
}
