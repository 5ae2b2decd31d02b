using UnityEngine.UI;

/// <summary>
/// The player's coins, crystals and energy, refreshed each time the panel shows.
/// </summary>
public class TopPanel : Panel
{
    public Text coins;
    public Text crystals;
    public Text energy;

    public override void Show()
    {
        base.Show();
        coins.text = PlayerInfo.Get(PlayerInfo.Param.Coins).ToString();
        crystals.text = PlayerInfo.Get(PlayerInfo.Param.Crystals).ToString();
        energy.text = PlayerInfo.Get(PlayerInfo.Param.Energy).ToString();
    }
}
