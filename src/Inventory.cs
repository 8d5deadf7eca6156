/*
 * Holds unlocked kongs and currency amounts as one serializable record, read from the INVENTORY
 * save string at construction and written back as JSON whenever a kong is newly added or a
 * currency changes. The constructor reads Game.Save, so that must already be set, as Game.Awake
 * arranges. Live event prizes go through the same unlock and add methods and save the same way.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The kongs the player has unlocked and the currencies they hold, kept in the save.
/// </summary>
public class Inventory
{
    [Serializable]
    private class Currency
    {
        public string id;
        public int amount;
    }

    [Serializable]
    private class Data
    {
        public List<string> kongs = new List<string>();
        public List<Currency> currencies = new List<Currency>();
    }

    private Data m_data;

    public Inventory()
    {
        // A null parse result starts the player with no kongs and no currency.
        m_data = JsonUtility.FromJson<Data>(Game.Save.GetStringValue(GameSave.KeyString.INVENTORY)) ?? new Data();
    }

    public bool HasKong(string kong)
    {
        return m_data.kongs.Contains(kong);
    }

    public void UnlockKong(string kong)
    {
        if (!HasKong(kong))
        {
            m_data.kongs.Add(kong);
            Save();
        }
    }

    public int GetCurrency(string currencyId)
    {
        Currency currency = m_data.currencies.Find(c => c.id == currencyId);
        // An id never added reads as zero.
        return currency == null ? 0 : currency.amount;
    }

    public void AddCurrency(string currencyId, int amount)
    {
        Currency currency = m_data.currencies.Find(c => c.id == currencyId);
        // A first award creates the entry, so adding 5 to an unseen currency leaves it at 5.
        if (currency == null)
        {
            currency = new Currency { id = currencyId };
            m_data.currencies.Add(currency);
        }
        currency.amount += amount;
        Save();
    }

    public void AwardLiveEventPrize(LiveEvents.EventDefinition.Quest.Prize[] prizes)
    {
        foreach (LiveEvents.EventDefinition.Quest.Prize prize in prizes)
        {
            // Prize types other than kong and currency are skipped; each prize saves on its own.
            if (prize.prizeType == "kong")
            {
                UnlockKong(prize.id);
            }
            else if (prize.prizeType == "currency")
            {
                AddCurrency(prize.id, prize.amount);
            }
        }
    }

    private void Save()
    {
        Game.Save.SetStringValue(GameSave.KeyString.INVENTORY, JsonUtility.ToJson(m_data));
    }
}
