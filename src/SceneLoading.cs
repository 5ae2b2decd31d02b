/*
 * Loads the scene of the current match's level asynchronously, filling the loading bar with
 * progress each frame until the load finishes.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SceneLoading : MonoBehaviour
{
    public Image loadingBar;

    IEnumerator Start()
    {
        yield return LoadLevelWithProgress(Levels.GetLevel(MatchInfo.instance.levelId).sceneName);
    }

    IEnumerator LoadLevelWithProgress(string level)
    {
        AsyncOperation async = SceneManager.LoadSceneAsync(level);
        while (!async.isDone)
        {
            // Updated once per frame until the operation reports done.
            loadingBar.fillAmount = async.progress;
            yield return null;
        }
    }
}
