/// <summary>
/// GameState.Mode: 0 is classic, 1 is arcade.
/// </summary>
public enum PlayMode
{
    CLASSIC = 0,
    SINGLE = 1
}
