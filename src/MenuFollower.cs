using UnityEngine;

/// <summary>
/// A screen element that stays over a tower place each frame while shown.
/// </summary>
public class MenuFollower : MonoBehaviour
{
    public float height = 60f;

    protected TowerPlace m_Target;
    Camera m_Cam;
    float m_Scale;

    public virtual void LockTo(Camera cam, float scale, TowerPlace target)
    {
        m_Cam = cam;
        m_Scale = scale;
        m_Target = target;
        gameObject.SetActive(true);
        Update();
    }

    /// <summary>
    /// Keeps m_Target: a popup opened from the menu still acts on it after the menu hides.
    /// </summary>
    public void Hide()
    {
        gameObject.SetActive(false);
    }

    void Update()
    {
        transform.position = m_Cam.WorldToScreenPoint(m_Target.transform.position) + Vector3.up * height * m_Scale;
    }
}
