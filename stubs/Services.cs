// Stand-in for Unity's scene manager and analytics service (the host engine is not rebuilt here).
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(string sceneName) => Engine.ScheduleLoad(sceneName, false);

        public static AsyncOperation LoadSceneAsync(string sceneName) => Engine.ScheduleLoad(sceneName, true);
    }
}

namespace UnityEngine.Analytics
{
    public static class Analytics
    {
        public static List<string> events = new List<string>();

        /// <summary>
        /// Only records and logs, unlike Unity, which sends the event to the analytics service.
        /// </summary>
        public static void CustomEvent(string customEventName, IDictionary<string, object> eventData)
        {
            events.Add(customEventName);
            Debug.Log("Analytics " + customEventName + " " + string.Join(", ", eventData));
        }

        public static void Transaction(string productId, decimal amount, string currency, string receiptPurchaseData, string signature)
        {
            events.Add("transaction " + productId);
            Debug.Log("Analytics transaction " + productId + " " + amount + " " + currency);
        }
    }
}
