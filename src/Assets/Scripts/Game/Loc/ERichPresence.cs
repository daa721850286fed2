public enum ERichPresence
{
}
