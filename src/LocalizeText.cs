/*
 * On Awake, replaces the sibling Text component's content with the localized form of text.
 */
using UnityEngine;
using UnityEngine.UI;

public class LocalizeText : MonoBehaviour
{
    public string text;

    void Awake()
    {
        GetComponent<Text>().text = Localizator.s(text);
    }
}
