using UnityEngine;

/// <summary>
/// A cube of the field; Unity delivers a click on its collider as OnMouseDown.
/// </summary>
public class CubeController : MonoBehaviour
{
    public virtual void OnClick()
    {
        TowerMenuController.HideAll();
    }

    void OnMouseDown()
    {
        GameController.instance.OnGameObjectClicked(gameObject);
    }
}
