using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Plays level N from the menu: frames run until the victory or the defeat dialog shows or ten
/// game minutes pass, and the screen text is printed whenever it changes.
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        int level = args.Length > 0 ? int.Parse(args[0]) : 1;
        const float frame = 0.1f;
        Scenes.Register();
        SceneManager.LoadScene("Menu");
        Engine.Step(frame);
        Press("Play");
        Press("Level" + level);

        string shown = null;
        for (float played = 0; played < 600; played += frame)
        {
            Engine.Step(frame);
            string text = Engine.ScreenText();
            if (text != shown)
            {
                System.Console.WriteLine("--- " + played.ToString("0.0") + " s\n" + text);
                shown = text;
            }
            if (Object.FindObjectOfType<VictoryDialog>() != null || text.Contains("YOU DEAD"))
                return;
        }
    }

    static void Press(string button)
    {
        GameObject.Find(button).GetComponent<Button>().onClick.Invoke();
        Engine.Step(0.1f);
    }
}
