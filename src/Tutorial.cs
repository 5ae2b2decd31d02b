/*
 * Drives the tutorial. It shows the first hint and an arrow at a tower place, then polls every
 * half second until a TowerController exists. It then changes the hint, spawns one enemy on the
 * spawner's first route and polls every three seconds until that enemy is gone. At that point it
 * triggers the level victory and logs an analytics event.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Tutorial : MonoBehaviour
{
    public Text label;
    public GameObject enemyPrefab;

    public EnemySpawner spawner;

    BotController enemy;
    public Camera cam;

    public Canvas canvas;

    public ArrowTowerLabel arrow;
    public TowerPlace tower;
    void Start()
    {
        SetLabel(Localizator.s("tutorial_1"));

        InvokeRepeating("CheckTower", 0.5f, 0.5f);

        arrow.Show(cam, canvas.transform.localScale.x, tower);
    }

    public void CheckTower()
    {
        var towerController = FindObjectOfType<TowerController>();
        if (towerController != null)
        {
            arrow.Hide();
            // CancelInvoke stops all invokes on this component, so CheckTower stops before
            // CheckEnemy is scheduled.
            CancelInvoke();
            SetLabel(Localizator.s("tutorial_2"));
            Spawn();
            InvokeRepeating("CheckEnemy", 1f, 3f);
        }
    }
    void SetLabel(string text)
    {
        label.text = text;
    }

    public void Spawn()
    {
        var e = Object.Instantiate(enemyPrefab);
        enemy = e.GetComponent<BotController>();
        enemy.Init(spawner.routes[0]);
    }

    public void CheckEnemy()
    {
        // A destroyed Unity object compares equal to null, so this branch runs once the spawned
        // enemy has been destroyed.
        if (enemy == null)
        {
            CancelInvoke();
            ((OfflineGameController)GameController.instance).Victory();

            var bundle = new Dictionary<string, object>();
            bundle.Add("Coins", PlayerInfo.Get(PlayerInfo.Param.Coins));
            bundle.Add("Crystals", PlayerInfo.Get(PlayerInfo.Param.Crystals));
            bundle.Add("Experience", PlayerInfo.Get(PlayerInfo.Param.Experience));
            Analytics.LogEvent("tutorial_finished", bundle);
        }
    }
}
