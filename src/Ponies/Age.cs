namespace Ponies
{
    /// <summary>
    /// Growth stage of a pony. The order is the growing order (GrowUp adds one) and indexes
    /// Pony.Bodies.
    /// </summary>
    public enum Age
    {
        Baby,
        Child,
        Teen,
        Adult
    }
}
