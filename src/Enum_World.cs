/// <summary>
/// Six worlds numbered from 0, one per GameState.worldStart level range.
/// </summary>
public enum Enum_World
{
    WORLD_1 = 0,
    WORLD_2 = 1,
    WORLD_3 = 2,
    WORLD_4 = 3,
    WORLD_5 = 4,
    WORLD_6 = 5
}
