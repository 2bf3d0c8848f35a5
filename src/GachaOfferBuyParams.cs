//parameters for buying a gacha offer
public struct GachaOfferBuyParams
{
    /// <summary>
    /// These are the fields needed to buy one gacha offer.
    /// </summary>
    public int gachaId;
    public int offerId;
    public int paymentType;
    public string currencyName;
    public int currencyId;
    public int offerPrice;
    public string displayName;
    public string SKU;
}
