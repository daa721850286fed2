/// <summary>
/// Pairs a display name with a parameterless callback; Selected invokes it and throws
/// NullReferenceException if none was given.
/// </summary>
public class DebugMenuItem
{
    public delegate void TaskCallback();

    public TaskCallback Callback;
    public string Name;

    public DebugMenuItem(string name, TaskCallback callback)
    {
        Name = name;
        Callback = callback;
    }

    public void Selected()
    {
        Callback();
    }
}
