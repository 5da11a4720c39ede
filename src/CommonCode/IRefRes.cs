namespace CommonCode
{
    /// <summary>
    /// Marks a serialized reference to a Resources asset (RefRes&lt;T&gt;) whatever its asset type.
    /// </summary>
    public interface IRefRes
    {
    }
}
