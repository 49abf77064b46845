/// <summary>The match's state carried into the table: the enter message received before it, and the time left.</summary>
public class Match_Global
{
    public static JSONObject messageObj;
    public static int leftTime;
}
