using System.Collections.Generic;

/// <summary>How many of each item the player holds.</summary>
public class BagData
{
    private static Dictionary<int, int> items = new Dictionary<int, int>();

    public static int GetItemNumByItemID(int itemId)
    {
        int num;
        items.TryGetValue(itemId, out num);
        return num;
    }

    public static void SetItemNum(int itemId, int num)
    {
        items[itemId] = num;
    }
}
