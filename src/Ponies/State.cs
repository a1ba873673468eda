namespace Ponies
{
    /// <summary>
    /// Lifecycle state of a pony: awake, asleep or dead.
    /// </summary>
    public enum State
    {
        Idle,
        Sleep,
        Death
    }
}
