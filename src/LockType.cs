/// <summary>
/// Names three lock kinds; with no explicit values they number 0 to 2.
/// </summary>
public enum LockType
{
    Decorations,
    Level,
    WaxSticks
}
