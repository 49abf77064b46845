using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A tab of the game records: it shows, in its label, what the server recorded in the room chosen
/// on the record panel, each time it opens or the room changes.
/// </summary>
public abstract class BYRecordPanel : MonoBehaviour
{
    public BYGameRecord gameRecord;
    public UILabel label;

    void OnEnable()
    {
        if (gameRecord != null)
        {
            RefreshPanel();
        }
    }

    public void RefreshPanel()
    {
        label.text = Show(BYServerRecord.InRoom(gameRecord.currentRoomId));
    }

    protected abstract string Show(List<BYServerRecord> records);
}
