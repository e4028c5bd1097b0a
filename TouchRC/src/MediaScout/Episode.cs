namespace MediaScout
{
    /// <summary>
    /// An episode of a Season; nothing reads its members.
    /// </summary>
    public class Episode
    {
    }
}
