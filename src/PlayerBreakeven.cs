using System.Linq;
using UnityEngine;

/// <summary>Each player's break-even in the chosen room (won less bet), kept up to date while shown.</summary>
public class PlayerBreakeven : MonoBehaviour
{
    public UILabel label;

    private BYGameRecord gameRecord;

    public void init(BYGameRecord record)
    {
        gameRecord = record;
    }

    void Update()
    {
        label.text = string.Join("\n", BYServerRecord.InRoom(gameRecord.currentRoomId).GroupBy(r => r.uid).OrderBy(g => g.Key)
            .Select(g => g.Key + ": " + (g.Sum(r => r.win) - g.Sum(r => r.bet))).ToArray());
    }
}
