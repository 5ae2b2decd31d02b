/*
 * Maps the Icon enum to sprites that are loaded from Resources once, when the class is first used.
 * The list order must match the enum order, because Get indexes the list by the enum's integer
 * value.
 */
using System.Collections.Generic;
using UnityEngine;

public class ResourceLoader : MonoBehaviour
{
    public enum Icon
    {
        Crystal,
        Coin,
        Experience,
        Energy,
        Silver
    }

    static List<Sprite> icons;
    static ResourceLoader()
    {
        icons = new List<Sprite>();
        icons.Add(Resources.Load<Sprite>("Icons/crystal"));
        icons.Add(Resources.Load<Sprite>("Icons/coin"));
        icons.Add(Resources.Load<Sprite>("Icons/expa"));
        icons.Add(Resources.Load<Sprite>("Icons/energy"));
        icons.Add(Resources.Load<Sprite>("Icons/silver"));
    }

    public static Sprite Get(Icon icon)
    {
        return icons[(int)icon];
    }
}
