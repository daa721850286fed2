/// <summary>
/// Shows a growing charge-up effect before a boss shot; StartCharge sets the SimpleScale grow time
/// and restarts the object, and DoReset hides it.
/// </summary>
public class BossShootChargeIndicator : UnityEngine.MonoBehaviour, IResettable
{
    private SimpleScale mScale;

    void Awake()
    {
        mScale = this.GetComponentWithAssert<SimpleScale>();
    }

    public void DoReset()
    {
        gameObject.SetActive(false);
    }

    public void StartCharge(float time)
    {
        mScale.GrowTime = time;
        // Turning the object off and then on re-runs its enable callbacks, so the effect restarts
        // even when it is already visible.
        gameObject.SetActive(false);
        gameObject.SetActive(true);
    }
}
