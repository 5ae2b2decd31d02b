/*
 * Base class for a match scene. It keeps the running tallies of kills, silver and health, routes
 * clicks on scene objects, and handles leaving or losing. Setting silver or health refreshes the
 * UI at once, and a drop in health to zero starts the loss path: an analytics event is logged and
 * a restart-or-menu popup is shown. Restarting spends 10 energy; without enough energy, an energy
 * popup opens whose shop route returns to the loss popup. Leaving calls StopGame before the menu
 * scene loads, and destroying the object also stops the game.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Dordevel;

public abstract class BaseGameController : MonoBehaviour
{
    public bool isTutorial;
    public int kills = 0 ;
    protected BotController[] m_Bots = {};
    /// <summary>
    /// The bounds start inverted, min at MaxValue and max at MinValue, so any real value is below
    /// minX and above maxX.
    /// </summary>
    public float minX = float.MaxValue, maxX = float.MinValue;
    public float minZ = float.MaxValue, maxZ = float.MinValue;

    public bool isPlaying { get; protected set; }
    private float m_Silver;
    public float silver
    {
        get { return m_Silver; }
        set {
            m_Silver = value; UIController.GetInstance().UpdateMoneyInfo();
        }
    }

    float m_Health;
    public float health {
        get { return m_Health; }
        set {
            // Loose runs before m_Health is stored, so it fires only when health crosses from
            // above zero. For example, with health 5, setting -3 calls Hurt and Loose and stores
            // 0; a later set to -1 calls Hurt again but not Loose.
            if (value < m_Health) UIController.GetInstance().Hurt();
            if (value <= 0f && m_Health > 0f) Loose() ;
            m_Health = Mathf.Max(value, 0f);
            UIController.GetInstance().UpdateHealthInfo();
        }
    }

    public virtual void OnCreate()
    {
        isPlaying = false;
    }

    void OnDestroy()
    {
        StopGame();
    }

    protected virtual void StartGame()
    {
        isPlaying = true;
    }

    protected virtual void StopGame() {
        isPlaying = false;
    }

    public virtual void LeaveGame() {
        GoMenu();
    }

    public virtual void GoMenu() {
        StopGame();
        MenuController.SetDefaultScreen(1);
        SceneManager.LoadScene("Menu");
    }

    public virtual BotController[] GetBots() { return m_Bots; }

    public void OnGameObjectClicked(GameObject go) {
		// Only objects on layer 9 forward the click to a CubeController. A layer 9 object without
		// one does nothing, and any other object closes all tower menus.
		if (go.layer == 9) {
			var cc = go.GetComponent<CubeController> ();
			if (cc != null)
				cc.OnClick ();
		} else {
			EmptyClick ();
		}
	}


    public void EmptyClick()
    {
        TowerMenuController.HideAll();
    }

    public void Loose() {
        ShowFinalDialog();
        ADS.admob.Show();
    }

    private void ShowFinalDialog()
    {
        PanelManager.GetInstance (typeof(TopPanel)).Show();

        var bundle = new Dictionary<string, object>();
        bundle.Add("Coins", PlayerInfo.Get(PlayerInfo.Param.Coins));
        bundle.Add("Crystals", PlayerInfo.Get(PlayerInfo.Param.Crystals));
        bundle.Add("Silver", silver);
        bundle.Add("Level", MatchInfo.instance.levelId);
        bundle.Add("KillEnemies", kills);
        Analytics.LogEvent("loose", bundle);
        {
            Popup.Show(PopupBuilder.Create()
                .SetTitle("YOU DEAD")
                .SetText(string.Empty)
                .SetFirstButton("Restart", () =>
                    {
                        // The 10 energy is checked and spent before the loader scene loads. With
                        // less than 10, CancelInvoke drops any pending invoke on this behaviour,
                        // so only one energy popup is scheduled.
                        var energy = (int)PlayerInfo.Get(PlayerInfo.Param.Energy);
                        if (energy >= 10) {
                            PlayerInfo.Add(PlayerInfo.Param.Energy, -10);
                            SceneManager.LoadScene("GameLoader");
                        } else {
                            CancelInvoke();
                            Invoke("ShowEnergyWindow", 0.1f);
                        }
                    }, ResourceLoader.Get(ResourceLoader.Icon.Energy), "" + 10 + " ")
                .SetSecondButton("Go To Menu", () => GameController.instance.GoMenu())
                .SetCloseButton(false)
                .SetCanBackgroundClose(false));
        }
    }

    void ShowEnergyWindow()
    {
        Popup.Show(PopupBuilder.Create()
            .SetTitle(Localizator.s("NOT_ENOUGHT_ENERGY"))
            .SetText(Localizator.s("would_like_to_buy_energy"))
            .SetFirstButton(Localizator.s("OPEN SHOP"), () => {
                ShopDialog.Show(() =>
                    {
                        // This follows the same pattern: the shop callback clears pending invokes
                        // and reopens the loss popup after 0.1 s, so the player can try the
                        // restart again.
                        CancelInvoke();
                        Invoke("ShowFinalDialog", 0.1f);
                    }, 1);
            })
            .SetSecondButton(Localizator.s("MENU"), () => GameController.instance.GoMenu())
            .SetCloseButton(true)
            .SetCanBackgroundClose(true));
    }
}
