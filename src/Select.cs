using UnityEngine;

/// <summary>
/// The base of the room select screen: readies the entry into a room and the quick start, which
/// goes straight into the table of the quick room.
/// </summary>
public class Select : MonoBehaviour
{
	/// <summary>The room the quick start enters.</summary>
	public string quickRoomId = "1";

	/// <summary>A room chosen here is a new entry: no seat is kept from an earlier table.</summary>
	public void initStart()
	{
		SocketConnectInfo.Instance.roomFixseat = false;
	}

	public void OnClickButtonQuick()
	{
		SocketConnectInfo.Instance.roomId = quickRoomId;
		PlatformGameDefine.game.StartGame();
	}
}
