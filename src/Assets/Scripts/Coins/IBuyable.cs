namespace Assets.Scripts.Coins
{
    /// <summary>
    /// Something that can be paid for with coins or rubies through MasterOfCoin.
    /// </summary>
    public interface IBuyable
    {
        int Price { get; }
    }
}
