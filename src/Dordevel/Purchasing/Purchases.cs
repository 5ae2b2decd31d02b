/*
 * Defines the store products and what each grant does. A Purchase starts with an empty price until
 * SetPrice fills it, or FailInit sets "-". Success runs the grant and Fail runs the optional undo.
 * The tab number picks the ShopDialog page that lists it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Dordevel.Purchasing
{
    /// <summary>
    /// A store product: what a purchase grants, and what a failure takes back.
    /// </summary>
    public class Purchase
    {
        public string title;
        public bool consumable;
        public int tab;
        /// <summary>
        /// Stays empty until the store reports a price or fails to start.
        /// </summary>
        public string price = string.Empty;

        Action m_OnSuccess;
        Action m_OnFail;

        public Purchase(string title, bool consumable, int tab, Action onSuccess, Action onFail = null)
        {
            this.title = title;
            this.consumable = consumable;
            this.tab = tab;
            m_OnSuccess = onSuccess;
            m_OnFail = onFail;
        }

        public void Success()
        {
            // The success action is required: the constructor stores whatever it is given, and
            // this call does not check it for null.
            m_OnSuccess();
        }

        public void Fail()
        {
            if (m_OnFail != null)
                m_OnFail();
        }

        /// <summary>
        /// The store could not be reached, so there is no price to show.
        /// </summary>
        public void FailInit()
        {
            price = "-";
        }

        public void SetPrice(string price)
        {
            this.price = price;
        }
    }

    public static class Purchases
    {
        /// <summary>
        /// The titles double as product IDs, since ShopDialog buys by title. Crystals grant 50 and
        /// energy 30, both consumable; no_ads sets the key that ADS.Show checks, and a failure
        /// deletes that key again.
        /// </summary>
        public static List<Purchase> list = new List<Purchase>
        {
            new Purchase("crystals", true, 0, () => PlayerInfo.Add(PlayerInfo.Param.Crystals, 50)),
            new Purchase("energy", true, 1, () => PlayerInfo.Add(PlayerInfo.Param.Energy, 30)),
            new Purchase("no_ads", false, 0, () => PlayerPrefs.SetInt(Purchaser.AD_PREFS_KEY, 1),
                () => PlayerPrefs.DeleteKey(Purchaser.AD_PREFS_KEY)),
        };
    }
}
