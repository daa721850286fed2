/// <summary>
/// ComponentTracker specialization that each LayleeBell registers with.
/// </summary>
public class LayleeBellTracker : ComponentTracker<LayleeBellTracker, LayleeBell>
{
}
