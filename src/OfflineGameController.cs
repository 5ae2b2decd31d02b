/*
 * Runs a single-player level. OnCreate starts the game and finds the enemy spawners; outside the
 * tutorial it also polls each second for victory and logs a level-start event with a per-level try
 * counter. It then computes the scene's x/z bounds from every CubeController position into minX,
 * maxX, minZ and maxZ. Victory comes once no spawner has waves left and no BotController remains.
 * It then pays coins and crystals by star tier from GameController.factory.levelInfo and shows the
 * victory dialog. The tutorial calls Victory directly instead.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class OfflineGameController : BaseGameController
{

    /// <summary>
    /// This holds the time of the last bot-list refresh and limits how often GetBots searches the
    /// scene.
    /// </summary>
    float m_LastBotsListUpdateTime = 0f;

    EnemySpawner[] spawners;

    /// <summary>
    /// Once set, this ends the wave-check loop.
    /// </summary>
    bool m_IsWin = false;

    public override void OnCreate()
    {
        StartGame();

        spawners = FindObjectsOfType<EnemySpawner>();
        if (!isTutorial)
        {
            StartCoroutine(CheckWaves());

            var bundle = new Dictionary<string, object>();
            bundle.Add("Coins", PlayerInfo.Get(PlayerInfo.Param.Coins));
            bundle.Add("Crystals", PlayerInfo.Get(PlayerInfo.Param.Crystals));
            bundle.Add("Experience", PlayerInfo.Get(PlayerInfo.Param.Experience));

            // Tries is logged as the count before this start, so the first attempt reports 0 while
            // the stored value becomes 1.
            var tries = PlayerPrefs.GetInt("Level_" + MatchInfo.instance.levelId + "_tries", 0);
            PlayerPrefs.SetInt("Level_" + MatchInfo.instance.levelId + "_tries", tries + 1);

            bundle.Add("Tries", tries);

            Analytics.LogEvent("level_" + MatchInfo.instance.levelId + "_started", bundle);
        }

        var cubeControllers = FindObjectsOfType<CubeController>();
        for (var i = 0; i < cubeControllers.Length; i++)
        {
            // Each cube's x and z can only widen the bounds; y is ignored.
            if (cubeControllers[i].transform.position.x < minX)
            {
                minX = cubeControllers[i].transform.position.x;
            }
            if (cubeControllers[i].transform.position.z < minZ)
            {
                minZ = cubeControllers[i].transform.position.z;
            }
            if (cubeControllers[i].transform.position.x > maxX)
            {
                maxX = cubeControllers[i].transform.position.x;
            }
            if (cubeControllers[i].transform.position.z > maxZ)
            {
                maxZ = cubeControllers[i].transform.position.z;
            }
        }
    }

    public override BotController[] GetBots()
    {
        // The list is refreshed at most every half second, because FindObjectsOfType scans the
        // whole scene; between refreshes callers get the cached array.
        if (Time.time > m_LastBotsListUpdateTime + 0.5f)
        {
            m_LastBotsListUpdateTime = Time.time;
            m_Bots = FindObjectsOfType<BotController>();
        }

        return base.GetBots();
    }

    IEnumerator CheckWaves()
    {
        var hasWaves = false;
        while (!m_IsWin)
        {
            // The wait comes first, so the first check happens one second after OnCreate.
            yield return new WaitForSeconds(1f);

            hasWaves = false;

            foreach (var spawner in spawners)
            {
                if (spawner.HasWaves())
                {
                    hasWaves = true;
                    break;
                }
            }

            if (!hasWaves)
            {
                // Remaining bots are only counted once every spawner is out of waves, because
                // victory needs both conditions.
                var activeEnemies = FindObjectsOfType<BotController>();
                if (activeEnemies.Length == 0)
                {
                    m_IsWin = true;
                    Victory();
                    break;
                }
            }
        }
    }

    public void Victory()
    {
        // Zero or negative health grants nothing and shows no dialog.
        if (health > 0)
        {
            int stars = 0;
            var gold = 0;
            var crystals = 0;
            // With thresholds 5, 10 and 15, health 3 gives 0 stars and a flat 25 coins, health 12
            // gives 2 stars with the star2 rewards, and health 15 or more gives 3 stars.
            if (health < GameController.factory.levelInfo.star1health)
            {
                gold = 25;
                PlayerInfo.Add(PlayerInfo.Param.Coins, gold);
            }
            else if (health < GameController.factory.levelInfo.star2health)
            {
                PlayerInfo.Add(PlayerInfo.Param.Coins, GameController.factory.levelInfo.star1gold);
                PlayerInfo.Add(PlayerInfo.Param.Crystals, GameController.factory.levelInfo.star1crystals);
                stars = 1;
                // The dialog gets int casts, while PlayerInfo receives the uncast values.
                gold = (int)GameController.factory.levelInfo.star1gold;
                crystals = (int)GameController.factory.levelInfo.star1crystals;
            }
            else if (health < GameController.factory.levelInfo.star3health)
            {
                PlayerInfo.Add(PlayerInfo.Param.Coins, GameController.factory.levelInfo.star2gold);
                PlayerInfo.Add(PlayerInfo.Param.Crystals, GameController.factory.levelInfo.star2crystals);
                stars = 2;
                gold = (int)GameController.factory.levelInfo.star2gold;
                crystals = (int)GameController.factory.levelInfo.star2crystals;
            }
            else
            {
                PlayerInfo.Add(PlayerInfo.Param.Coins, GameController.factory.levelInfo.star3gold);
                PlayerInfo.Add(PlayerInfo.Param.Crystals, GameController.factory.levelInfo.star3crystals);
                stars = 3;
                gold = (int)GameController.factory.levelInfo.star3gold;
                crystals = (int)GameController.factory.levelInfo.star3crystals;
            }
            UIController.GetInstance().UpdateMoneyInfo();
            Levels.GetLevel(MatchInfo.instance.levelId).CompleteLevel(stars);

            Dordevel.SoundManager.Play("menu", false, true);
            Dordevel.SoundManager.Stop("fight_music");

            VictoryDialog.Show(stars, gold, crystals);

            // These balances are read after the reward is added, so they include it.
            var bundle = new Dictionary<string, object>();
            bundle.Add("Coins", PlayerInfo.Get(PlayerInfo.Param.Coins));
            bundle.Add("Crystals", PlayerInfo.Get(PlayerInfo.Param.Crystals));
            bundle.Add("Experience", PlayerInfo.Get(PlayerInfo.Param.Experience));
            bundle.Add("Silver", silver);

            var levelId = MatchInfo.instance.levelId;
            Analytics.LogEvent("level_" + levelId + "_finished", bundle);
        }
    }
}
