/*
 * Holds the fixed table of levels and their star thresholds and rewards. Progress goes to
 * PlayerPrefs: the best stars under "Level_<id>_stars", and the highest opened level under
 * "LastOpenedLevel".
 */
using System;
using UnityEngine;

/// <summary>
/// The levels' data; stars and the last opened level are kept in PlayerPrefs.
/// </summary>
public static class Levels
{
    [Serializable]
    public class LevelInfo
    {
        public int id;
        public string sceneName;
        public float startSilver;
        public float startHealth;
        public float star1health, star2health, star3health;
        public float star1gold, star2gold, star3gold;
        public float star1crystals, star2crystals, star3crystals;

        /// <summary>
        /// Each array must hold at least three values, one for each star.
        /// </summary>
        public LevelInfo(int id, string sceneName, float startSilver, float startHealth, float[] health, float[] gold, float[] crystals)
        {
            this.id = id;
            this.sceneName = sceneName;
            this.startSilver = startSilver;
            this.startHealth = startHealth;
            star1health = health[0]; star2health = health[1]; star3health = health[2];
            star1gold = gold[0]; star2gold = gold[1]; star3gold = gold[2];
            star1crystals = crystals[0]; star2crystals = crystals[1]; star3crystals = crystals[2];
        }

        /// <summary>
        /// Keeps the best stars and opens the next level.
        /// </summary>
        public void CompleteLevel(int stars)
        {
            // Keeps the best result so far: with 2 stars stored, a 1-star finish leaves 2.
            PlayerPrefs.SetInt("Level_" + id + "_stars", Mathf.Max(stars, PlayerPrefs.GetInt("Level_" + id + "_stars", 0)));
            // Completing level 1 opens level 2, since 2 < 3 and 1 < 2; completing level 2, the
            // last one, changes nothing.
            if (id + 1 < levels.Length && GetLastOpened() < id + 1)
                PlayerPrefs.SetInt("LastOpenedLevel", id + 1);
        }
    }

    static readonly LevelInfo[] levels =
    {
        new LevelInfo(0, "Tutorial", 100, 10, new float[] { 4, 7, 10 }, new float[] { 20, 40, 60 }, new float[] { 1, 2, 3 }),
        new LevelInfo(1, "Level1", 150, 20, new float[] { 8, 14, 20 }, new float[] { 30, 60, 90 }, new float[] { 1, 2, 3 }),
        new LevelInfo(2, "Level2", 200, 20, new float[] { 8, 14, 20 }, new float[] { 40, 80, 120 }, new float[] { 2, 3, 5 }),
    };

    public static LevelInfo GetLevel(int id)
    {
        // The id indexes the array directly, so it must be 0, 1 or 2.
        return levels[id];
    }

    public static int GetLastOpened()
    {
        // Defaults to 0, so a new player has only the tutorial open.
        return PlayerPrefs.GetInt("LastOpenedLevel", 0);
    }
}
