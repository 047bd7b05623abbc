/// <summary>
/// A touch direction: None, its default value, or LeftDir.
/// </summary>
public enum TouchDir
{
    None,
    LeftDir
}
