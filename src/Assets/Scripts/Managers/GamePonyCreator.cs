namespace Assets.Scripts.Managers
{
    /// <summary>
    /// Terms of making a pony in the game: the first pony is free, every later one costs
    /// PonyCreationPrice coins.
    /// </summary>
    public static class GamePonyCreator
    {
        public const int PonyCreationPrice = 1000;
    }
}
