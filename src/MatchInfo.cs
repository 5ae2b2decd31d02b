/// <summary>
/// The match being played, kept across scenes.
/// </summary>
public class MatchInfo
{
    public static MatchInfo instance = new MatchInfo();

    public int levelId;
}
