/*
 * Before the menu locks onto a place, each price label gets the build price of the tower type at
 * its index; a Build button pays that silver, builds and hides the menus, or plays a sound when
 * silver falls short.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The build menu of an empty tower place: one button and price a tower type.
/// </summary>
public class BuildMenuFollower : MenuFollower
{
    public Text[] prices;

    public override void LockTo(Camera cam, float scale, TowerPlace target)
    {
        // Label i shows tower type i's price at index 0, the build, so the Arrow label reads 60.
        for (int i = 0; i < prices.Length; i++)
            prices[i].text = TowerLevel.GetNextPriceInGame((Constants.TowerType)i, 0).x.ToString();
        base.LockTo(cam, scale, target);
    }

    public void Build(int type)
    {
        float price = TowerLevel.GetNextPriceInGame((Constants.TowerType)type, 0).x;
        if (GameController.instance.silver >= price)
        {
            GameController.instance.silver -= price;
            m_Target.BuildTower((Constants.TowerType)type);
            TowerMenuController.HideAll();
        }
        else
        {
            Dordevel.SoundManager.Play("not_enough2", false, true);
        }
    }
}
