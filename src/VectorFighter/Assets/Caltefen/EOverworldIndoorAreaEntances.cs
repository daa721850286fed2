public enum EOverworldIndoorAreaEntances
{
}
