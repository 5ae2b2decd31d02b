using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The menu's screens (0 the title, 1 the levels); the default one shows on Start.
/// </summary>
public class MenuController : MonoBehaviour
{
    public GameObject[] screens;

    static int m_DefaultScreen = 0;

    public static void SetDefaultScreen(int screen)
    {
        m_DefaultScreen = screen;
    }

    void Start()
    {
        Show(m_DefaultScreen);
    }

    public void Show(int screen)
    {
        for (int i = 0; i < screens.Length; i++)
            screens[i].SetActive(i == screen);
    }

    /// <summary>
    /// A level button: the match is set up and started through the loader scene.
    /// </summary>
    public void Play(int levelId)
    {
        MatchInfo.instance.levelId = levelId;
        SceneManager.LoadScene("GameLoader");
    }
}
