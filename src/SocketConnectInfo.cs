/// <summary>The room the player connects to: its id and whether the seat is kept on re-entering.</summary>
public class SocketConnectInfo
{
    private static SocketConnectInfo instance;

    public static SocketConnectInfo Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new SocketConnectInfo();
            }
            return instance;
        }
    }

    public string roomId = "1";
    public string roomType = "0";
    public bool roomFixseat = false;
}
