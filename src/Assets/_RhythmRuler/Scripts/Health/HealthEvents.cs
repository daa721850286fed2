/// <summary>
/// Event payloads for health and armour changes, plus NodeCanvas check nodes for health depletion
/// and alteration. Health and HealthArmour each reuse one altered-event instance and overwrite both
/// fields before every dispatch. The depleted events carry no data.
/// </summary>
public class HealthDepletedEvent : EventParams { }

[ParadoxNotion.Design.Name("Check Health Depleted")]
[ParadoxNotion.Design.Category("Jalretra/Event Dispatcher")]
public class CheckHealthDepletedEvent : CheckEventDispatcherEvent<HealthDepletedEvent> { }


public class HealthAlteredEvent : EventParams
{
    /// <summary>
    /// Value before the change; NewHealth holds the clamped value after it.
    /// </summary>
    public int PreviousHealth;
    public int NewHealth;

    public HealthAlteredEvent() { }
    public HealthAlteredEvent(int previousHealth, int newHealth)
    {
        PreviousHealth = previousHealth;
        NewHealth = newHealth;
    }
}

[ParadoxNotion.Design.Name("Check Health Altered")]
[ParadoxNotion.Design.Category("Jalretra/Event Dispatcher")]
public class CheckHealthAlteredEvent : CheckEventDispatcherEvent<HealthAlteredEvent> { }


public class HealthArmourAlteredEvent : EventParams
{
    public int PreviousArmour;
    public int NewArmour;

    public HealthArmourAlteredEvent() { }
    public HealthArmourAlteredEvent(int previousArmour, int newArmour)
    {
        PreviousArmour = previousArmour;
        NewArmour = newArmour;
    }
}

/// <summary>
/// Dispatched by HealthArmour whenever a notification finds armour at zero, even if armour was
/// already zero.
/// </summary>
public class HealthArmourDepletedEvent : EventParams { }
