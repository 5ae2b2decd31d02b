using UnityEngine;

/// <summary>
/// The result of a won match, drawn with IMGUI, with a button back to the menu.
/// </summary>
public class VictoryDialog : MonoBehaviour
{
    int m_Stars, m_Gold, m_Crystals;

    public static void Show(int stars, int gold, int crystals)
    {
        var dialog = new GameObject("VictoryDialog").AddComponent<VictoryDialog>();
        dialog.m_Stars = stars;
        dialog.m_Gold = gold;
        dialog.m_Crystals = crystals;
    }

    void OnGUI()
    {
        float w = Screen.width, h = Screen.height;
        GUI.Box(new Rect(w / 4, h / 4, w / 2, h / 2), Localizator.s("VICTORY") + "\n" + m_Stars + " / 3\n+"
            + m_Gold + " " + Localizator.s("coins") + "\n+" + m_Crystals + " " + Localizator.s("crystals"));
        if (GUI.Button(new Rect(w / 4 + 10, 3 * h / 4 - 50, w / 2 - 20, 40), Localizator.s("MENU")))
            GameController.instance.GoMenu();
    }
}
