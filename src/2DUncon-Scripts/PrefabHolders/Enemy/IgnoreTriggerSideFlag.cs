[System.Flags]
public enum IgnoreTriggerSideFlag
{
}
