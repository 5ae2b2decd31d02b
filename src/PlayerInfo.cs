using UnityEngine;

/// <summary>
/// The player's balances, kept in PlayerPrefs; a new player starts with 30 energy.
/// </summary>
public static class PlayerInfo
{
    public enum Param
    {
        Coins,
        Crystals,
        Energy,
        Experience
    }

    public static float Get(Param param)
    {
        return PlayerPrefs.GetFloat("Player_" + param, param == Param.Energy ? 30f : 0f);
    }

    public static void Add(Param param, float value)
    {
        PlayerPrefs.SetFloat("Player_" + param, Get(param) + value);
    }
}
