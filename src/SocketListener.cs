/// <summary>What a socket connection tells the object that listens to it.</summary>
public interface SocketListener
{
    void SocketReceiveMessage(string message);
    void SocketDisconnect(string disconnectInfo);
    void OnSocketDisconnect(string message);
    void OnSocketManagerDisconnect(string errMsg);
    void OnSocketManagerTimeOut(string errMsg);
}
