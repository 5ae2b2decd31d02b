/*
 * Sets up a level scene. Start loads the level data for MatchInfo's level id, seeds the shared
 * controller's silver and health from it, and starts a coroutine that grants energy over time. The
 * static factory property finds the scene's GameController, and instance lazily adds an
 * OfflineGameController to that same GameObject, so calls through instance reach one
 * BaseGameController. Energy is granted one unit per whole three-minute interval since the time
 * stored under lastAddedEnergy in PlayerPrefs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameController : MonoBehaviour
{
    public bool isTutorial;
    long lastAddedEnergy;
    [SerializeField]
    public Levels.LevelInfo levelInfo;
    void Start()
    {
        Constants.Init();
        // This first read of instance creates the OfflineGameController, so it exists before its
        // fields are set and OnCreate runs.
        instance.isTutorial = isTutorial;
        levelInfo = Levels.GetLevel(MatchInfo.instance.levelId);
        instance.silver = levelInfo.startSilver;
        instance.health = levelInfo.startHealth;
        instance.OnCreate();
        Dordevel.SoundManager.Play("fight_music", true);
        // The value is stored as a string and parsed as a long; 0 means no energy interval has
        // been timed yet.
        lastAddedEnergy = long.Parse(PlayerPrefs.GetString("lastAddedEnergy", "0"));
        PanelManager.GetInstance(typeof(TopPanel)).Hide();
        StartCoroutine(CheckEnergy());
        UIController.GetInstance().UpdateUI();
    }
    IEnumerator CheckEnergy()
    {
        while (true)
        {
            var time = Utils.GetCurrentTime();
            if (time >= lastAddedEnergy + 3 * 60)
            {
                if (lastAddedEnergy > 0)
                {
                    // With lastAddedEnergy 1000 and time 1500, 500 / 180 gives 2 units, and
                    // lastAddedEnergy becomes 1360, leaving 140 toward the next interval.
                    var energy = (time - lastAddedEnergy) / (3 * 60);
                    // Only whole intervals are counted, so the part of the next one is kept.
                    lastAddedEnergy += energy * 3 * 60;
                    PlayerPrefs.SetString("lastAddedEnergy", lastAddedEnergy.ToString());
                    PlayerInfo.Add(PlayerInfo.Param.Energy, energy);
                    if (PanelManager.GetInstance(typeof(TopPanel)).IsVisible())
                    {
                        PanelManager.GetInstance(typeof(TopPanel)).Show();
                    }
                }
                else
                {
                    // The first run only starts the clock and grants no energy.
                    lastAddedEnergy = time;
                    PlayerPrefs.SetString("lastAddedEnergy", time.ToString());
                }
            }

            // The check runs every three minutes while the scene is active, and the division above
            // catches up on any intervals that passed in between.
            yield return new WaitForSeconds(3 * 60);
        }
    }
    #region Static

    private static GameController m_Factory = null;

    public static GameController factory
    {
        get
        {
            if (null == m_Factory)
            {
                m_Factory = FindObjectOfType<GameController>();
            }
            return m_Factory;
        }
    }

    private static BaseGameController m_Instance;
    public static BaseGameController instance
    {
        get
        {
            if (null == m_Instance)
            {
                // The controller is added lazily to the GameController's object, so this needs
                // factory to find one in the scene.
                m_Instance = factory.gameObject.AddComponent<OfflineGameController>();
            }

            return m_Instance;
        }
    }

    #endregion

    public void LeaveGame()
    {
        instance.LeaveGame();
    }
}
