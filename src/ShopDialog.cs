/*
 * Lets the player buy the products of one tab. Show makes the object and its OnGUI redraws every
 * frame, one row for each matching product in Purchases.list. A click buys through the scene's
 * Purchaser, and Close destroys the dialog and runs the callback.
 */
using System;
using UnityEngine;
using Dordevel.Purchasing;

/// <summary>
/// The shop, drawn with IMGUI: the purchases of one tab, each bought through the scene's
/// Purchaser.
/// </summary>
public class ShopDialog : MonoBehaviour
{
    Action m_OnClose;
    int m_Tab;

    public static void Show(Action onClose, int tab)
    {
        var shop = new GameObject("ShopDialog").AddComponent<ShopDialog>();
        shop.m_OnClose = onClose;
        shop.m_Tab = tab;
    }

    void OnGUI()
    {
        // y is the top of the first row; each row moves it down by 50.
        float w = Screen.width, h = Screen.height, y = h / 4 + 40;
        GUI.Box(new Rect(w / 4, h / 4, w / 2, h / 2), Localizator.s("SHOP"));
        foreach (var purchase in Purchases.list)
        {
            if (purchase.tab != m_Tab)
                continue;
            GUI.Label(new Rect(w / 2 + 10, y, w / 4 - 20, 40), purchase.price);
            if (GUI.Button(new Rect(w / 4 + 10, y, w / 4 - 20, 40), Localizator.s(purchase.title)))
                FindObjectOfType<Purchaser>().BuyProductID(purchase.title);
            y += 50;
        }
        if (GUI.Button(new Rect(w / 4 + 10, 3 * h / 4 - 50, w / 2 - 20, 40), Localizator.s("CLOSE")))
        {
            // Destroy takes effect only after the frame's updates, so m_OnClose still runs, and it
            // must not be null.
            Destroy(gameObject);
            m_OnClose();
        }
    }
}
