using UnityEngine;

public static class Constants
{
    public enum TowerType
    {
        Arrow,
        Cannon
    }

    /// <summary>
    /// Unity keeps the time scale across scenes, so a match always starts unpaused.
    /// </summary>
    public static void Init()
    {
        Time.timeScale = 1;
    }
}
