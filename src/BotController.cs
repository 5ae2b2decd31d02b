using UnityEngine;

/// <summary>
/// An enemy walking the waypoints of its route; at the end it costs health, killed it pays
/// silver.
/// </summary>
public class BotController : MonoBehaviour
{
    public float speed = 2f;
    public float health = 20f;
    public float damage = 1f;
    public float reward = 10f;

    Transform m_Route;
    int m_Point;

    public void Init(Transform route)
    {
        m_Route = route;
        m_Point = 0;
        transform.position = route.GetChild(0).position;
    }

    void Update()
    {
        if (m_Route == null || health <= 0)
            return;
        var point = m_Route.GetChild(m_Point).position;
        transform.position = Vector3.MoveTowards(transform.position, point, speed * Time.deltaTime);
        if (Vector3.Distance(transform.position, point) == 0 && ++m_Point == m_Route.childCount)
        {
            // Spent: a tower's hit in the same frame no longer counts as a kill.
            health = 0;
            GameController.instance.health -= damage;
            Destroy(gameObject);
        }
    }

    public void Hit(float damage)
    {
        if (health <= 0)
            return;
        health -= damage;
        if (health <= 0)
        {
            GameController.instance.kills++;
            GameController.instance.silver += reward;
            ExplosionManager.GetInstance().Explode(transform.position);
            Destroy(gameObject);
        }
    }
}
