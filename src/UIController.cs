/*
 * Shows the match's silver and health and the player's saved crystals in the level's texts.
 * GetInstance finds the controller once and caches it.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The match's texts for silver, health and crystals.
/// </summary>
public class UIController : MonoBehaviour
{
    public Text silverText;
    public Text healthText;
    public Text crystalsText;

    static UIController m_Instance;

    public static UIController GetInstance()
    {
        // A destroyed instance compares equal to null in Unity, so after a scene change the new
        // controller is found again.
        if (m_Instance == null)
            m_Instance = FindObjectOfType<UIController>();
        return m_Instance;
    }

    public void UpdateMoneyInfo()
    {
        silverText.text = GameController.instance.silver.ToString();
        // Crystals come from the player's saved balance, not from the match.
        crystalsText.text = PlayerInfo.Get(PlayerInfo.Param.Crystals).ToString();
    }

    public void UpdateHealthInfo()
    {
        healthText.text = GameController.instance.health.ToString();
    }

    public void UpdateUI()
    {
        UpdateMoneyInfo();
        UpdateHealthInfo();
    }

    public void Hurt()
    {
        // Played as a one-shot, so several hurts can overlap.
        Dordevel.SoundManager.Play("hurt", false, true);
    }
}
