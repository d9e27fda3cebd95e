namespace DalroTia
{
    /// <summary>
    /// Side of a CustomEntry on which the renderer draws its icon.
    /// </summary>
    public enum ImageAlignment
    {
        Left,
        Right
    }
}
