// Stand-in for the app store's billing: it lists the products the game registers and answers every
// purchase unpaid. Only a test's own call to PayPurchases makes it pay.
using System;
using System.Collections.Generic;
using System.Globalization;

public static class AppStoreBilling
{
    static readonly Dictionary<string, decimal> s_prices = new Dictionary<string, decimal>();
    static bool s_pays;

    public static void RegisterProduct(string productId, decimal price)
    {
        s_prices[productId] = price;
    }

    /// <summary>The product's price as the store shows it, or null for a product it doesn't sell.</summary>
    public static string GetPrice(string productId)
    {
        decimal price;
        return s_prices.TryGetValue(productId, out price) ? price.ToString("C", CultureInfo.GetCultureInfo("en-US")) : null;
    }

    public static void Purchase(string productId, Action<bool, string> onResult)
    {
        Console.WriteLine("Billing: purchase of " + productId + (s_pays ? " paid" : " not paid"));
        onResult(s_pays && s_prices.ContainsKey(productId), productId);
    }

    public static void PayPurchases(bool pays)
    {
        s_pays = pays;
    }
}
