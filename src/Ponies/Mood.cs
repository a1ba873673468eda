namespace Ponies
{
    /// <summary>
    /// How a pony feels, from worst to best, so a greater value is a better mood.
    /// </summary>
    public enum Mood
    {
        Death,
        Bad,
        Normal,
        Good
    }
}
