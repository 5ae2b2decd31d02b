using UnityEngine;

/// <summary>
/// Shoots the nearest bot in range once every reload; damage grows with the level.
/// </summary>
public class TowerController : MonoBehaviour
{
    public Constants.TowerType type;
    public int level;
    public float range = 6f;
    public float reload = 1f;

    float m_NextShot;

    public void Init(Constants.TowerType type)
    {
        this.type = type;
        level = 1;
    }

    public void Upgrade()
    {
        level++;
    }

    void Update()
    {
        if (Time.time < m_NextShot)
            return;
        BotController target = null;
        float nearest = range;
        foreach (var bot in GameController.instance.GetBots())
        {
            // The list is refreshed only twice a second, so it may hold destroyed bots.
            if (bot == null)
                continue;
            float distance = Vector3.Distance(bot.transform.position, transform.position);
            if (distance <= nearest)
            {
                nearest = distance;
                target = bot;
            }
        }
        if (target != null)
        {
            m_NextShot = Time.time + reload;
            target.Hit(TowerLevel.GetDamage(type, level));
        }
    }
}
