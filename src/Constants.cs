public class Constants
{
    /// <summary>
    /// Asset folder put before Resources and StreamingAssets paths.
    /// </summary>
    public const string GAME_ID = "BHUG4008";
}
