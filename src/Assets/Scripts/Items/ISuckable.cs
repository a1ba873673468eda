namespace Assets.Scripts.Items
{
    /// <summary>
    /// Item a pony can hold in its mouth and suck, such as a pacifier.
    /// </summary>
    public interface ISuckable
    {
    }
}
