using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A screen panel that registers itself, so PanelManager finds it while it is hidden.
/// </summary>
public class Panel : MonoBehaviour
{
    void Awake()
    {
        PanelManager.panels[GetType()] = this;
    }

    public virtual void Show()
    {
        gameObject.SetActive(true);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    public bool IsVisible()
    {
        return gameObject.activeSelf;
    }
}

public static class PanelManager
{
    public static Dictionary<Type, Panel> panels = new Dictionary<Type, Panel>();

    public static Panel GetInstance(Type type)
    {
        return panels[type];
    }
}
