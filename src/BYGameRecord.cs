/*
 * Controls a record panel: a button toggles the content panel, and a row of room toggles sets
 * currentRoomId, which the revenue, fish and desk record panels can read through their gameRecord
 * link. Opening the panel preselects the toggle matching the connected room, and a change of room
 * refreshes whichever record panel is active. The breakeven panel is shown while the content is
 * hidden and hidden while it is shown.
 */
using UnityEngine;

public class BYGameRecord : MonoBehaviour
{

    public UIButton btnShowRecord;
    public GameObject content;
    public RevenueRecord revenueRecord;
    public FishRecord fishRecord;
    public DeskRecord deskRecord;
    public PlayerBreakeven playerBreakeven;
    
    public UIToggle togRoom_1;
    public UIToggle togRoom100000;
    public UIToggle togRoom10000;
    public UIToggle togRoom1000;
    public UIToggle togRoom100;
    public UIToggle togRoom10;
    public UIToggle togRoom1;
    public UIToggle togRoom0;

    /// <summary>
    /// -1 stands for the togRoom_1 choice; each other value matches the number in its toggle's
    /// name.
    /// </summary>
    public int currentRoomId = -1;

    private void Start()
    {
        // All eight toggles share onChangeRoom, which works out the room from whichever toggle is
        // on.
        EventDelegate.Set(btnShowRecord.onClick, onClickShowPanel);
        EventDelegate.Set(togRoom_1.onChange, onChangeRoom);
        EventDelegate.Set(togRoom100000.onChange, onChangeRoom);
        EventDelegate.Set(togRoom10000.onChange, onChangeRoom);
        EventDelegate.Set(togRoom1000.onChange, onChangeRoom);
        EventDelegate.Set(togRoom100.onChange, onChangeRoom);
        EventDelegate.Set(togRoom10.onChange, onChangeRoom);
        EventDelegate.Set(togRoom1.onChange, onChangeRoom);
        EventDelegate.Set(togRoom0.onChange, onChangeRoom);

        // byServer is looked up once here and stays null if no BYServer exists in the scene.
        byServer = FindObjectOfType<BYServer>();
        if (content != null)
            content.SetActive(false);
        if (revenueRecord != null)
        {
            revenueRecord.gameRecord = this;
        }
        if (fishRecord != null)
        {
            fishRecord.gameRecord = this;
        }
        if (deskRecord != null)
        {
            deskRecord.gameRecord = this;
        }
        if (playerBreakeven != null)
        {
            // The breakeven panel is initialised with this record and shown, matching the content
            // hidden just above.
            playerBreakeven.init(this);
            playerBreakeven.gameObject.SetActive(true);
        }
      
    }
    public BYServer byServer
    {
        get;
        set;
    }

    private void onClickShowPanel()
    {
        // isOpen holds the state before the flip: opening shows content and hides the breakeven
        // panel, closing does the reverse.
        bool isOpen = content.activeInHierarchy;
        content.SetActive(!isOpen);
		playerBreakeven.gameObject.SetActive (isOpen);
        if (!isOpen)
        {
            int roomId = 0;
            // int.TryParse leaves roomId at 0 for a non-numeric id, so the room-0 toggle is
            // selected; an id matching none of the values selects nothing, and togRoom_1 is never
            // chosen here.
            int.TryParse(SocketConnectInfo.Instance.roomId, out roomId);
            if (roomId == 100000)
            {
                togRoom100000.value = true;
            }
            else if (roomId == 10000)
            {
                togRoom10000.value = true;
            }
            else if (roomId == 1000)
            {
                togRoom1000.value = true;
            }
            else if (roomId == 100)
            {
                togRoom100.value = true;
            }
            else if (roomId == 10)
            {
                togRoom10.value = true;
            }
            else if (roomId == 1)
            {
                togRoom1.value = true;
            }
            else if (roomId == 0)
            {
                togRoom0.value = true;
            }
        }
    }

    /// <summary>
    /// The first checked toggle in this order decides currentRoomId, and if none is checked the
    /// previous value stays. Only an actual change refreshes a panel, and only the first active one
    /// of the revenue, fish and desk panels is refreshed.
    /// </summary>
    private void onChangeRoom()
    {
        int oldRoomId = currentRoomId;
        if (togRoom_1.value)
        {
            currentRoomId = -1;
        }
        else if (togRoom100000.value)
        {
            currentRoomId = 100000;
        }
        else if (togRoom10000.value)
        {
            currentRoomId = 10000;
        }
        else if (togRoom1000.value)
        {
            currentRoomId = 1000;
        }
        else if (togRoom100.value)
        {
            currentRoomId = 100;
        }
        else if (togRoom10.value)
        {
            currentRoomId = 10;
        }
        else if (togRoom1.value)
        {
            currentRoomId = 1;
        }
        else if (togRoom0.value)
        {
            currentRoomId = 0;
        }
        if (oldRoomId != currentRoomId)
        {
            if (revenueRecord.gameObject.activeInHierarchy)
            {
                revenueRecord.RefreshPanel();
            }
            else if (fishRecord.gameObject.activeInHierarchy)
            {
                fishRecord.RefreshPanel();
            }
            else if (deskRecord.gameObject.activeInHierarchy)
            {
                deskRecord.RefreshPanel();
            }
        }

    }
}
