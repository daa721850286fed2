public enum ECharacters
{
    QueenB,
    Vendi
}
