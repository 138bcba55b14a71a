using UnityEngine.Purchasing;

/// <summary>
/// One store product: its ID in the stores, its kind and the price text shown.
/// </summary>
public class OGBillingProductData
{
    public string ID;

    public ProductType ProductType;

    public string PriceString;
}
