/*
 * Records colors in Start, then tints the button, its child texts and its images on pointer down
 * and restores them on pointer up. The lists are parallel, matched by index.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System.Collections.Generic;

public class TouchButton : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    List<Text> ChildText = new List<Text>();
    List<Color> OrigTextColor = new List<Color>();
    List<Color> PressedTextColor = new List<Color>();

    List<Image> ChildImage = new List<Image>();
    List<Color> OrigImageColor = new List<Color>();
    List<Color> PressedImageColor = new List<Color>();

    Color OrigButtonColor;
    Image ButtonImage;
    Color PressedButtonColor;

    void Start()
    {
        foreach (Text text in GetComponentsInChildren<Text>())
        {
			ChildText.Add(text);
			OrigTextColor.Add(text.color);
			// Keeps the text's RGB and sets alpha to 0x80, about half opacity.
			PressedTextColor.Add(SFun.HexToColor(SFun.ColorToHex(text.color).Substring(0,6) + "80"));
        }

		// GetComponentsInChildren includes this object's own Image, so it is tinted twice.
		foreach (Image image in GetComponentsInChildren<Image>())
        {
			ChildImage.Add(image);
			OrigImageColor.Add(image.color);
			// Every image turns the same opaque grey when pressed.
			PressedImageColor.Add(SFun.HexToColor("9F9F9FFF"));
        }

		// Requires an Image on this object.
		ButtonImage = GetComponent<Image>();
        OrigButtonColor = ButtonImage.color;
		PressedButtonColor = SFun.HexToColor("9F9F9FFF");
    }
        
    public void OnPointerDown(PointerEventData data)
    {
		for (int i=0;i<ChildText.Count;i++)
			ChildText[i].color = PressedTextColor[i];
		for (int i=0;i<ChildImage.Count;i++)
			ChildImage[i].color = PressedImageColor[i];

        ButtonImage.color = PressedButtonColor;
    }

    public void OnPointerUp(PointerEventData data)
    {
        for (int i=0;i<ChildText.Count;i++)
            ChildText[i].color = OrigTextColor[i];
        for (int i=0;i<ChildImage.Count;i++)
            ChildImage[i].color = OrigImageColor[i];

        ButtonImage.color = OrigButtonColor;
    }
}
