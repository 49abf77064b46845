using System.Collections.Generic;
using System.Linq;

/// <summary>The desks played in the room: their players, bets and pays.</summary>
public class DeskRecord : BYRecordPanel
{
    protected override string Show(List<BYServerRecord> records)
    {
        return string.Join("\n", records.GroupBy(r => r.desk).OrderBy(g => g.Key)
            .Select(g => "Desk " + g.Key + ": players " + g.Select(r => r.uid).Distinct().Count() + ", bet " + g.Sum(r => r.bet) + ", won " + g.Sum(r => r.win)).ToArray());
    }
}
