/*
 * Runs the upgrade/sell menu for a tower slot that already holds a tower. LockTo fills in whether
 * an in-game upgrade is possible, the next upgrade's silver cost and the sell refund, then hands
 * over to the base follower. Sell and Upgrade act on the inherited m_Target. Sell refunds silver
 * and destroys the tower. Upgrade pays in silver when it can, otherwise offers a crystal purchase,
 * or else the shop. Both close every tower menu at once, without waiting for the popup's answer.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Analytics;
using System.Collections.Generic;

public class UpdateMenuFollower : MenuFollower
{
    public Button upgradeButton;
    public Button sellButton;
    public Text upgradePrice;
    public Text sellPrice;

    public override void LockTo(Camera cam, float scale, TowerPlace target)
    {
        // Reads target.tower directly, so it assumes the slot has a tower; the check is for the
        // level after the current one.
        bool isUpgradeInGame = TowerLevel.CanUpgradeInGame(target.tower.type, target.tower.level + 1);
        upgradeButton.interactable = isUpgradeInGame;
        // Children 1 and 2 of the upgrade button are toggled in opposite ways, so exactly one of
        // them is visible.
        upgradeButton.transform.GetChild(1).gameObject.SetActive(!isUpgradeInGame);
        upgradeButton.transform.GetChild(2).gameObject.SetActive(isUpgradeInGame);

        // From how Upgrade uses it, x is the silver cost and y the crystal cost of the next level.
        Vector2 price = TowerLevel.GetNextPriceInGame(target.tower.type, target.tower.level);
        upgradePrice.text = price.x.ToString();
        // The refund is 75% of the silver price at level - 1, cut down to a whole number; a price
        // of 110 refunds 82.
        int sp = (int)(TowerLevel.GetNextPriceInGame(target.tower.type, target.tower.level - 1).x * 0.75f);
        sellPrice.text = sp.ToString();

        base.LockTo(cam, scale, target);
    }

    public void Sell()
    {
        if (m_Target == null)
        {
            return;
        }

        // Uses the same formula as LockTo, so the refund matches the price the menu showed.
        int price = (int)(TowerLevel.GetNextPriceInGame(m_Target.tower.type, m_Target.tower.level - 1).x * 0.75f);
        Dordevel.Popup.Show(Dordevel.PopupBuilder.Create()
            .SetTitle(Localizator.s("SELL"))
            .SetText(Localizator.s("Dou you want to sell?"))
            .SetFirstButton(Localizator.s("SELL"), () => {
                Dictionary<string, object> args = new Dictionary<string, object>();
                args.Add("Coins", PlayerInfo.Get(PlayerInfo.Param.Coins));
                args.Add("Crystals", PlayerInfo.Get(PlayerInfo.Param.Crystals));
                args.Add("Silver", GameController.instance.silver);
                args.Add("Price", price);
                // The lambda reads m_Target when SELL is pressed, not when the popup was built.
                Analytics.LogEvent("sell_tower_" + m_Target.tower.type, args);
                // The silver is added before the tower is destroyed, and the destroy leaves the
                // slot empty but unlocked.
                GameController.instance.silver += price;
                m_Target.DestroyTower();
            }, ResourceLoader.Get(ResourceLoader.Icon.Silver), price.ToString())
            .SetSecondButton(Localizator.s("CLOSE"), () =>
            {
            })
            .SetCloseButton()
        );
        TowerMenuController.HideAll();
    }

    public void Upgrade()
    {
        if (m_Target == null)
        {
            return;
        }
        // Cost of moving from the current level to the next one.
        Vector2 price = TowerLevel.GetNextPriceInGame(m_Target.tower.type, m_Target.tower.level);

        // These balances are read once, so the later crystal and shop popups log the values from
        // the moment of the click.
        float silver = GameController.instance.silver;
        float crystals = PlayerInfo.Get(PlayerInfo.Param.Crystals);

        Dictionary<string, object> args = new Dictionary<string, object>();
        args.Add("Crystals", crystals);
        args.Add("Silver", silver);
        args.Add("Price", price);
        args.Add("ToLevel", m_Target.tower.level + 1);
        Analytics.LogEvent("click_upgrade_tower_" + m_Target.tower.type, args);
        // Silver is tried first. With a price of (100, 5), 80 silver and 10 crystals, the crystal
        // popup is shown.
        if (silver >= price.x)
        {
            Analytics.LogEvent("upgrade_tower_silver_" + m_Target.tower.type, args);
            // pay with silver
            GameController.instance.silver -= (int)price.x;
            CompleteUpgradeTower();
        }
        else
        if (crystals >= price.y)
        {
            Dordevel.SoundManager.Play("not_enough2", false, true);
            Dordevel.Popup.Show(Dordevel.PopupBuilder.Create()
                .SetTitle(Localizator.s("NOT_ENOUGHT_SILVER"))
                .SetText(Localizator.s("Buy for crystals"))
                .SetFirstButton(Localizator.s("BUY"), () => {
                    Dictionary<string, object> dargs = new Dictionary<string, object>();
                    dargs.Add("Crystals", crystals);
                    dargs.Add("Silver", silver);
                    dargs.Add("ToLevel", m_Target.tower.level + 1);
                    Analytics.LogEvent("upgrade_tower_crystals_" + m_Target.tower.type, dargs);
                    // Takes off only the crystal price; silver is left as it was.
                    PlayerInfo.Add(PlayerInfo.Param.Crystals, -price.y);
                    UIController.GetInstance().UpdateMoneyInfo();
                    CompleteUpgradeTower();
                }, ResourceLoader.Get(ResourceLoader.Icon.Crystal), price.y.ToString())
                .SetSecondButton(Localizator.s("CLOSE"), ()=> { })
                .SetCloseButton()
            );
        }
        else
        {
            Dordevel.SoundManager.Play("not_enough2", false, true);
            Dordevel.Popup.Show(Dordevel.PopupBuilder.Create()
                .SetTitle(Localizator.s("NOT_ENOUGHT_SILVER"))
                .SetText(Localizator.s("would_like_to_buy"))
                .SetFirstButton(Localizator.s("OPEN SHOP"), () => {
                    Dictionary<string, object> dargs = new Dictionary<string, object>();
                    dargs.Add("Crystals", crystals);
                    dargs.Add("Silver", silver);
                    dargs.Add("ToLevel", m_Target.tower.level + 1);
                    Analytics.LogEvent("upgrade_go_shop_" + m_Target.tower.type, dargs);
                    // The game is paused only once the shop opens, and the shop's callback resumes
                    // it.
                    Time.timeScale = 0;
                    ShopDialog.Show(() => {
                        Time.timeScale = 1;
                    }, 0);
                })
                .SetSecondButton(Localizator.s("CLOSE"), () => { })
                .SetCloseButton()
            );
        }
        TowerMenuController.HideAll();
    }

    /// <summary>
    /// Plays the level-up sound and then hands off to TowerPlace.UpgradeTower, which does nothing
    /// if the slot has no tower.
    /// </summary>
    private void CompleteUpgradeTower()
    {
        if (m_Target == null)
        {
            return;
        }
        Dordevel.SoundManager.Play("ingame_level_up", false, true);
        m_Target.UpgradeTower();
    }
}
