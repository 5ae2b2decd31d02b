using UnityEngine;

/// <summary>
/// Shows an interstitial ad unless the player owns the no-ads purchase.
/// </summary>
public class ADS
{
    public static ADS admob = new ADS();

    public void Show()
    {
        if (PlayerPrefs.GetInt(Dordevel.Purchasing.Purchaser.AD_PREFS_KEY, 0) == 0)
            Dordevel.DordevelAds.ShowAd();
    }
}
