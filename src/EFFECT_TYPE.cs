public enum EFFECT_TYPE
{
    TIA,
    NO_1,
    NO_DOC,
    NO_NGANG
}
