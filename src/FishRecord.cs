using System.Collections.Generic;
using System.Linq;

/// <summary>The fish caught in the room: how many of each and what they paid.</summary>
public class FishRecord : BYRecordPanel
{
    protected override string Show(List<BYServerRecord> records)
    {
        return string.Join("\n", records.Where(r => r.fishType != 0).GroupBy(r => r.fishType).OrderBy(g => g.Key)
            .Select(g => FishDefine.getFishInfo(g.Key).name + " x" + g.Count() + " paid " + g.Sum(r => r.win)).ToArray());
    }
}
