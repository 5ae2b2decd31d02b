/*
 * Static helpers for hierarchy lookup, sprite textures, hex colors, a connectivity check, UI
 * sizing and number formatting. ColorToHex writes six digits without alpha, while HexToColor reads
 * eight, so callers append an alpha pair.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System;
using System.Collections.Generic;

public class SFun
{
    /// <summary>
    /// Also searches inactive objects and fromGameObject itself, and returns the first match in
    /// hierarchy order, or null.
    /// </summary>
    public static GameObject getChildGameObject(GameObject fromGameObject, string withName)
    {
        Transform[] allChildren = fromGameObject.transform.GetComponentsInChildren<Transform>(true);
        foreach (var child in allChildren)
        {
            if (child.gameObject.name == withName) return child.gameObject;
        }
        return null;
    }

    /// <summary>
    /// count 0 returns the parent and count n goes n+1 levels up; going past the root throws a
    /// NullReferenceException.
    /// </summary>
    public static GameObject getParentGameObject(GameObject fromGameObject, int count)
    {
        Transform t = fromGameObject.transform.parent;
        for (int i = 0; i < count; i++)
        {
            t = t.transform.parent;
        }
        return t.gameObject;
    }
        
    public static Texture2D textureFromSprite(Sprite sprite)
    {
        // Only widths are compared. A sprite spanning the full texture width gets its own texture
        // back, shared rather than copied; any other sprite gets a new texture filled from
        // textureRect.
        if (sprite.rect.width != sprite.texture.width)
        {
            Texture2D newTexture = new Texture2D((int)sprite.rect.width, (int)sprite.rect.height);
            Color[] newColors = sprite.texture.GetPixels((int)sprite.textureRect.x,
                                                         (int)sprite.textureRect.y,
                                                         (int)sprite.textureRect.width,
                                                         (int)sprite.textureRect.height);
            newTexture.SetPixels(newColors);
            newTexture.Apply();
            return newTexture;
        }
        else
            return sprite.texture;
    }

	/// <summary>
	/// Alpha is dropped: (255, 128, 0) gives "FF8000".
	/// </summary>
	public static string ColorToHex(Color32 color)
	{
		return color.r.ToString("X2") + color.g.ToString("X2") + color.b.ToString("X2");
	}

	/// <summary>
	/// Expects at least eight hex digits RRGGBBAA; "9F9F9FFF" gives (159, 159, 159, 255), and a
	/// shorter string makes Substring throw.
	/// </summary>
	public static Color HexToColor(string hex)
	{
		byte r = byte.Parse(hex.Substring(0,2), System.Globalization.NumberStyles.HexNumber);
		byte g = byte.Parse(hex.Substring(2,2), System.Globalization.NumberStyles.HexNumber);
		byte b = byte.Parse(hex.Substring(4,2), System.Globalization.NumberStyles.HexNumber);
		byte a = byte.Parse(hex.Substring(6,2), System.Globalization.NumberStyles.HexNumber);
		return new Color32(r,g,b,a);
	}


    /// <summary>
    /// Must be run as a coroutine; the callback gets false if the request reports any error.
    /// </summary>
    public static IEnumerator checkInternetConnection(Action<bool> action)
    {
		WWW www = new WWW("http://google.com");
        yield return www;
        if (www.error != null)
        {
            action(false);
        }
        else
        {
            action(true);
        }
    }
        
    public static void moveInHierarchy(int delta, GameObject go)
    {
        int i = go.transform.GetSiblingIndex();
        go.transform.SetSiblingIndex(i + delta);
    }

    /// <summary>
    /// The size comes only from the anchor span times the screen size, ignoring offsets and
    /// parents: anchors 0.25 to 0.75 on a 1080-wide screen give 540.
    /// </summary>
    public static Vector2 getSizeGameObject(GameObject go)
    {
        float width = Screen.width * ((go.GetComponent<RectTransform>().anchorMax.x -
                                       go.GetComponent<RectTransform>().anchorMin.x));
        float height = Screen.height * ((go.GetComponent<RectTransform>().anchorMax.y -
                                         go.GetComponent<RectTransform>().anchorMin.y));
        return new Vector2(width, height);
    }

    /// <summary>
    /// Multiplies the child's anchor span by the parent's: 0.5 of 0.5 on a 1000-wide screen gives
    /// 250.
    /// </summary>
    public static Vector2 getSizeGameObjectChild(GameObject goParent, GameObject goChild)
    {
        float width = Screen.width * ((goChild.GetComponent<RectTransform>().anchorMax.x -
                                       goChild.GetComponent<RectTransform>().anchorMin.x)*
                                       (goParent.GetComponent<RectTransform>().anchorMax.x -
                                        goParent.GetComponent<RectTransform>().anchorMin.x));
        float height = Screen.height * ((goChild.GetComponent<RectTransform>().anchorMax.y -
                                         goChild.GetComponent<RectTransform>().anchorMin.y)*
                                         (goParent.GetComponent<RectTransform>().anchorMax.y -
                                          goParent.GetComponent<RectTransform>().anchorMin.y));
        return new Vector2(width, height);
    }

    public static void DestroyChildren(Transform root)
    {
        int children = root.childCount;
        // Destroy takes effect at the end of the frame, so childCount and GetChild stay valid
        // throughout the loop.
        for (int i = 0; i < children; ++i) UnityEngine.Object.Destroy(root.GetChild(i).gameObject);
    }

    /// <summary>
    /// 1234567 gives "1.23M", 1500 gives "1.5K", and values below 1000 are returned unchanged.
    /// </summary>
    public static string SetPrice(int price)
    {
        string currentPrice = price.ToString();
        if (price >= 1000000)
        {
            float priceInM = price / 1000000f;
            currentPrice = Math.Round(priceInM, 2) + "M";
        }
        else if (price >= 1000)
        {
            float priceInK = price / 1000f;
            currentPrice = Math.Round(priceInK, 2) + "K";
        }
        return currentPrice;
    }

    /// <summary>
    /// A one-character string is uppercased whole; an empty string is returned as is.
    /// </summary>
    public static string FirstLetterToUpper(string str)
    {
        if (str == null)
            return null;

        if (str.Length > 1)
            return Char.ToUpper(str[0]) + str.Substring(1);

        return str.ToUpper();
    }

	/// <summary>
	/// Adds a leading "+" and a space after each group of three digits counted from the right:
	/// 1234567 gives "+1 234 567 ", with a trailing space.
	/// </summary>
	public static string PriceFormat(int price)
	{
		string curPrice = price.ToString();
		int count = curPrice.Length;
		string printPrice ="+";
		for (int i=count-1;i>=0;i--)
		{
			printPrice += curPrice[count-i-1];
			if (i%3 == 0) printPrice+= " ";
		}
		return printPrice;
	}
}
