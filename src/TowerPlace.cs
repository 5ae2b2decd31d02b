/*
 * Runs one tower slot that is either locked or unlocked and holds at most one tower. Start sets
 * the slot's rotation, applies the lock state from the inspector and can build a starting tower.
 * OnClick sends an unlocked slot to the build or update menu. A locked slot gets a crystal-unlock
 * popup, or a shop popup if crystals are short, and the game is paused while it shows. BuildTower
 * and DestroyTower keep the single tower reference, and each calls SetUnlock, which shows the
 * matching marker object only while the slot is empty.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Analytics;

public class TowerPlace : CubeController {
	/// <summary>
	/// True makes a click offer an unlock purchase instead of the tower menus; SetUnlock keeps it
	/// in step with the markers.
	/// </summary>
	public bool isLocked;
	/// <summary>
	/// Crystal cost of unlocking; OnClick charges 1 when this is 0.
	/// </summary>
	public int unlockPrice;
	/// <summary>
	/// Null while the slot is empty; BuildTower only builds when it is null, and UpgradeTower does
	/// nothing when it is null.
	/// </summary>
	public TowerController tower;
	public bool autoBuild;
	public Constants.TowerType autoBuildTower;

	public GameObject unlockedStaff;
	public GameObject lockedStaff;

    void Start()
    {
        transform.eulerAngles = new Vector3(0, 135, 0);
        // Applies the inspector value of isLocked so the right marker shows from the start.
        SetUnlock(!isLocked);

        // autoBuild unlocks the slot even if isLocked was set, then places the configured tower.
        if (autoBuild)
        {
            SetUnlock(true);
            BuildTower(autoBuildTower);
        }
    }

    public override void OnClick()
    {
        base.OnClick();

        // Cancels any pending Invoke calls on this component before the click is handled.
        CancelInvoke();

        if (!isLocked)
        {
            if (tower == null)
            {
                TowerMenuController.instance.ShowBuildMenu(this);
            }
            else
            {
                TowerMenuController.instance.ShowUpdateMenu(this);
            }
        }
        else
        {
            // A zero price becomes 1, so unlockPrice 0 costs 1 crystal and unlockPrice 5 costs 5.
            int price = unlockPrice == 0 ? 1 : unlockPrice;

            Dordevel.SoundManager.Play("not_enough2", false, true);
            // Pauses the game while a popup is open; the popup's own buttons set timeScale back to
            // 1.
            Time.timeScale = 0;
            if (PlayerInfo.Get(PlayerInfo.Param.Crystals) >= price)
            {
                Dordevel.Popup.Show(Dordevel.PopupBuilder.Create()
                    .SetTitle(Localizator.s("UNLOCK"))
                    .SetText(Localizator.s("Unlock tower place?"))
                    .SetFirstButton(Localizator.s("UNLOCK"), () =>
                    {
                        Dictionary<string, object> args = new Dictionary<string, object>();
                        // Analytics records the crystal balance before the price is taken off.
                        args.Add("Crystals", PlayerInfo.Get(PlayerInfo.Param.Crystals));
                        args.Add("Silver", GameController.instance.silver);
                        Analytics.LogEvent("unlock_tower_silver", args);
                        PlayerInfo.Add(PlayerInfo.Param.Crystals, -price);
                        UIController.GetInstance().UpdateMoneyInfo();
                        SetUnlock(true);
                        Time.timeScale = 1;
                    }, ResourceLoader.Get(ResourceLoader.Icon.Crystal), price.ToString())
                    .SetSecondButton(Localizator.s("CLOSE"), () =>
                    {
                        Time.timeScale = 1;
                    })
                    .SetCloseButton()
                );
            }
            else
            {
                Dordevel.Popup.Show(Dordevel.PopupBuilder.Create()
                    .SetTitle(Localizator.s("NOT_ENOUGHT_CRYSTALS"))
                    .SetText(Localizator.s("Buy crystals?"))
                    .SetFirstButton(Localizator.s("OPEN SHOP"), () =>
                    {
                        Dictionary<string, object> args = new Dictionary<string, object>();
                        args.Add("Crystals", PlayerInfo.Get(PlayerInfo.Param.Crystals));
                        args.Add("Silver", GameController.instance.silver);
                        Analytics.LogEvent("unlock_go_shop", args);
                        // When the player opens the shop, time resumes only in the shop's close
                        // callback and not when the popup button is pressed.
                        ShopDialog.Show(() =>
                        {
                            Time.timeScale = 1;
                        }, 0);
                    })
                    .SetSecondButton(Localizator.s("CLOSE"), () =>
                    {
                        Time.timeScale = 1;
                    })
                    .SetCloseButton()
                );
            }
        }
    }

    /// <summary>
    /// Sets isLocked and the two markers; when a tower stands here both markers are hidden whatever
    /// the lock state.
    /// </summary>
    void SetUnlock(bool unlocked = true)
    {
        isLocked = !unlocked;

        if (tower != null)
        {
            unlockedStaff.SetActive(false);
            lockedStaff.SetActive(false);
        }
        else
        {
            unlockedStaff.SetActive(unlocked);
            lockedStaff.SetActive(!unlocked);
        }
    }

	/// <summary>
	/// The parameter shadows the field, so this.tower is the placed tower. The prefab is loaded
	/// from "Blocks/Towers/Tower_" plus the enum's name. The call does nothing if a tower already
	/// exists.
	/// </summary>
	public void BuildTower(Constants.TowerType tower)
	{
		if (this.tower == null)
		{
			GameObject go = GameObject.Instantiate(Resources.Load("Blocks/Towers/Tower_" + tower) as GameObject);
			this.tower = go.GetComponent<TowerController>();
			this.tower.Init(tower);
			// The new tower is moved onto this slot's position after Init runs.
			go.transform.position = transform.position;

			// Runs after the field is assigned, so SetUnlock hides both markers.
			SetUnlock(true);
		}
	}

	public void UpgradeTower()
	{
		if (tower != null)
		{
			tower.Upgrade();
		}
	}

	/// <summary>
	/// Clears the tower field before SetUnlock, so the unlocked marker shows again on the empty
	/// slot.
	/// </summary>
	public void DestroyTower()
	{
		if (tower != null)
		{
			Destroy(tower.gameObject);
			tower = null;
		}

		SetUnlock(true);
	}
}
