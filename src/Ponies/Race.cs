namespace Ponies
{
    /// <summary>
    /// Kind of pony: a unicorn has a horn, a pegas wings, a pegicorn both. The order matches the
    /// race toggles of the creation screen (Earth, Pegas, Unicorn, Pegicorn).
    /// </summary>
    public enum Race
    {
        Earth,
        Pegas,
        Unicorn,
        Pegicorn
    }
}
