using System;
using UnityEngine;

/// <summary>
/// The offers of the coin screen, from the Offers data, and the clock they and the events run on.
/// </summary>
public class OfferManager
{
    [Serializable]
    public class Offer
    {
        public string id;
        public string productId;
        public decimal price;
        public string[] kongs;

        public string DisplayedPurchaseCost
        {
            get { return Game.StoreManager.GetPrice(productId); }
        }

        /// <summary>
        /// True while the inventory lacks part of what the offer grants.
        /// </summary>
        public bool CanRewardBeApplied()
        {
            return Array.Exists(kongs, kong => !Game.Inventory.HasKong(kong));
        }

        internal void ApplyReward()
        {
            foreach (string kong in kongs)
            {
                Game.Inventory.UnlockKong(kong);
            }
        }
    }

    [Serializable]
    private class OfferList
    {
        public Offer[] offers;
    }

    private const string RESOURCE_OFFERS = "Offers";
    private const string KONG_ME_BUNDLE = "KONG_ME_BUNDLE";

    private Offer[] m_offers;

    public OfferManager()
    {
        m_offers = JsonUtility.FromJson<OfferList>(Resources.Load<TextAsset>(RESOURCE_OFFERS).text).offers;
        foreach (Offer offer in m_offers)
        {
            Game.StoreManager.RegisterProduct(offer.productId, offer.price);
        }
        Game.StoreManager.OnProductPurchased += OnProductPurchased;
    }

    public DateTime GetNow()
    {
        return DateTime.UtcNow;
    }

    public Offer GetKongMeBundle()
    {
        return GetOffer(KONG_ME_BUNDLE);
    }

    /// <summary>
    /// Starts the store purchase of the offer's product; false for an unknown offer.
    /// </summary>
    public bool CoinScreenOfferPurchase(string offerId)
    {
        Offer offer = GetOffer(offerId);
        if (offer == null)
        {
            return false;
        }
        Game.StoreManager.Purchase(offer.productId);
        return true;
    }

    private Offer GetOffer(string offerId)
    {
        return Array.Find(m_offers, offer => offer.id == offerId);
    }

    private void OnProductPurchased(bool result, string productId)
    {
        if (result)
        {
            foreach (Offer offer in m_offers)
            {
                if (offer.productId == productId)
                {
                    offer.ApplyReward();
                }
            }
        }
    }
}
