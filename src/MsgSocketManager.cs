/// <summary>The socket to the lobby's message server (MsgHost in Configer/Platform.txt); it connects on its first frame.</summary>
public class MsgSocketManager : SocketManager
{
    private static MsgSocketManager msgInstance;

    public SocketConnectInfo info = SocketConnectInfo.FromPlatform("MsgHost");

    public static MsgSocketManager MsgInstance
    {
        get
        {
            if (msgInstance == null)
            {
                msgInstance = Create<MsgSocketManager>("MsgSocketManager");
            }
            return msgInstance;
        }
    }

    void Start()
    {
        Connect(info, null, false);
    }
}
