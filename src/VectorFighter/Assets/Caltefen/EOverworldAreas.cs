public enum EOverworldAreas
{
}
