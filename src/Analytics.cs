using System.Collections.Generic;

/// <summary>
/// The game's events, handed on to the analytics service.
/// </summary>
public static class Analytics
{
    public static void LogEvent(string name, Dictionary<string, object> args)
    {
        UnityEngine.Analytics.Analytics.CustomEvent(name, args);
    }

    public static void Transaction(string productId, decimal amount, string currency, string receipt, string signature)
    {
        UnityEngine.Analytics.Analytics.Transaction(productId, amount, currency, receipt, signature);
    }
}
