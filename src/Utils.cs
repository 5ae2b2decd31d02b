/*
 * FormatPrice shortens large values to two decimals with K or M: 2500000 gives "2.5M".
 * GetCurrentTime returns whole seconds since a fixed local-time epoch, so it follows the device
 * clock and time zone.
 */
using UnityEngine;
using System;

public class Utils {

    public static string FormatPrice(long price)
    {
        string currentPrice = price.ToString();
        if (price >= 1000000)
        {
            float priceInM = price / 1000000.0f;
            currentPrice = Mathf.Round(priceInM * 100)/100f + "M";
        }
        else if (price >= 1000)
        {
            float priceInK = price / 1000f;
            currentPrice = Mathf.Round(priceInK* 100)/100f + "K";
        }
        return currentPrice;
    }

    public static long GetCurrentTime()
    {
        TimeSpan currentTime = DateTime.Now - new DateTime(2000,1,1);
        return (long)(currentTime.TotalSeconds);
    }
}
