/// <summary>
/// Payment kinds; PAY is set to 3, while CASH, GOLD and TICKET take 0 to 2.
/// </summary>
public enum ShopBuyType
{
    PAY = 3,
    CASH = 0,
    GOLD,
    TICKET,
}
