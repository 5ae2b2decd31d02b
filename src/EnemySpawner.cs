using System.Collections;
using UnityEngine;

/// <summary>
/// Sends each wave after its delay, one enemy every interval, taking the routes in turn.
/// </summary>
public class EnemySpawner : MonoBehaviour
{
    public Transform[] routes;
    public GameObject enemyPrefab;
    public int[] waves = {};
    public float delay = 5f;
    public float interval = 1f;

    int m_Wave;

    IEnumerator Start()
    {
        for (; m_Wave < waves.Length; m_Wave++)
        {
            yield return new WaitForSeconds(delay);
            for (int i = 0; i < waves[m_Wave]; i++)
            {
                Instantiate(enemyPrefab).GetComponent<BotController>().Init(routes[i % routes.Length]);
                yield return new WaitForSeconds(interval);
            }
        }
    }

    public bool HasWaves()
    {
        return m_Wave < waves.Length;
    }
}
