/// <summary>
/// Names a value change as none, an addition or a removal.
/// </summary>
public enum ChangeValueType
{
    None,
    Add,
    Remove
}
