/// <summary>
/// The effects that Effect shows: a spark, a bomb, a column blast and a row blast.
/// </summary>
public enum EFFECT_TYPE
{
    TIA,
    NO_1,
    NO_DOC,
    NO_NGANG
}
