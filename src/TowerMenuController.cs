using UnityEngine;

/// <summary>
/// Opens the build or the upgrade menu over a tower place, one at a time.
/// </summary>
public class TowerMenuController : MonoBehaviour
{
    public static TowerMenuController instance;

    public Camera cam;
    public Canvas canvas;
    public BuildMenuFollower buildMenu;
    public UpdateMenuFollower updateMenu;

    void Awake()
    {
        instance = this;
    }

    public static void HideAll()
    {
        if (instance == null)
            return;
        instance.buildMenu.Hide();
        instance.updateMenu.Hide();
    }

    public void ShowBuildMenu(TowerPlace place)
    {
        HideAll();
        buildMenu.LockTo(cam, canvas.transform.localScale.x, place);
    }

    public void ShowUpdateMenu(TowerPlace place)
    {
        HideAll();
        updateMenu.LockTo(cam, canvas.transform.localScale.x, place);
    }
}
