/// <summary>The kinds of items the server drops.</summary>
public class Msg
{
    public enum ItemType
    {
        Stone,
        ExchangeCard,
        Other
    }

    public enum KindType
    {
        FishStone,
        GunStone,
        Other
    }
}
