using System;

/// <summary>
/// The game's side of the app store's billing.
/// </summary>
public class StoreManager
{
    /// <summary>
    /// The store's answer to a purchase (paid or not) and the product.
    /// </summary>
    public event Action<bool, string> OnProductPurchased = (bool result, string productId) => { };

    public void RegisterProduct(string productId, decimal price)
    {
        AppStoreBilling.RegisterProduct(productId, price);
    }

    public string GetPrice(string productId)
    {
        return AppStoreBilling.GetPrice(productId);
    }

    public void Purchase(string productId)
    {
        AppStoreBilling.Purchase(productId, (bool result, string id) => OnProductPurchased(result, id));
    }
}
