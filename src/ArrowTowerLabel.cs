using UnityEngine;

/// <summary>
/// The tutorial's arrow over a tower place.
/// </summary>
public class ArrowTowerLabel : MenuFollower
{
    public void Show(Camera cam, float scale, TowerPlace target)
    {
        LockTo(cam, scale, target);
    }
}
