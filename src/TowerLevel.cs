using UnityEngine;

/// <summary>
/// Prices and damage of each tower type; a price index is the level before the step, so index 0
/// is the build.
/// </summary>
public static class TowerLevel
{
    static readonly float[][] silver = { new float[] { 60, 90, 140 }, new float[] { 100, 150, 220 } };
    static readonly float[][] crystals = { new float[] { 0, 3, 6 }, new float[] { 0, 5, 9 } };
    static readonly float[][] damage = { new float[] { 4, 6, 9 }, new float[] { 10, 15, 22 } };

    public static bool CanUpgradeInGame(Constants.TowerType type, int level)
    {
        return level <= damage[(int)type].Length;
    }

    /// <summary>
    /// Zero past the table, so a tower at its last level shows no price.
    /// </summary>
    public static Vector2 GetNextPriceInGame(Constants.TowerType type, int level)
    {
        if (level < 0 || level >= silver[(int)type].Length)
            return new Vector2();
        return new Vector2(silver[(int)type][level], crystals[(int)type][level]);
    }

    public static float GetDamage(Constants.TowerType type, int level)
    {
        return damage[(int)type][level - 1];
    }
}
