/// <summary>
/// The scene names.
/// </summary>
public class ObjectTag
{
    /// <summary>
    /// GameState.scene holds this value until HomeHandler.Start sets HOME.
    /// </summary>
    public const string LOADING = "LOADING";
    public const string HOME = "HOME";
    public const string WORLD = "WORLD";
    public const string LEVEL = "LEVEL";
    /// <summary>
    /// Boosters work only while GameState.scene holds this value.
    /// </summary>
    public const string PLAY = "PLAY";
}
