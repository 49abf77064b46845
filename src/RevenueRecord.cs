using System.Collections.Generic;
using System.Linq;

/// <summary>The room's revenue: what the shots cost, what the catches paid and what the house kept.</summary>
public class RevenueRecord : BYRecordPanel
{
    protected override string Show(List<BYServerRecord> records)
    {
        long bet = records.Sum(r => r.bet), win = records.Sum(r => r.win);
        return "Shots " + records.Count(r => r.fishType == 0) + "\nBet " + bet + "\nWon " + win + "\nRevenue " + (bet - win);
    }
}
