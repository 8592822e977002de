/// <summary>
/// What a cleared level scored and how many stars that earned.
/// </summary>
public class ScoreInfo
{
    public int score;
    public int star;
}
