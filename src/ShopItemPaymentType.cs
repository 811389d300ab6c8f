/// <summary>
/// How a shop item is paid for. NONE items are never listed in the shop.
/// </summary>
public enum ShopItemPaymentType
{
    NONE,
    GOLD,
    SHARING,
    VIDEOADS
}
