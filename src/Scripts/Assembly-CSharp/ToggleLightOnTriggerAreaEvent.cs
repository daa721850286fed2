/*
 * Turns a light on or off when the player enters any light trigger area and restores it once all
 * such areas have been left.
 */
using UnityEngine;

public class ToggleLightOnTriggerAreaEvent : MonoBehaviour {
    public enum ToggleLightType {
        EnableOnTriggerEnter,
        DisableOnTriggerEnter
    }

    public ToggleLightType Type = ToggleLightType.DisableOnTriggerEnter;

    private Light mLight;

    /// <summary>
    /// Number of areas entered but not yet left. With two overlapping areas, entering A and B and
    /// then leaving A leaves a count of 1 and keeps the light as set; leaving B brings the count to
    /// 0 and restores it.
    /// </summary>
    private int mTriggerCount;

    private void Awake() {
        mLight = this.GetComponentWithAssert<Light>();
        EventDispatcher<TriggerLightAreaEnterEvent>.Subscribe(OnTriggerAreaEnter);
        EventDispatcher<TriggerLightAreaExitEvent>.Subscribe(OnTriggerAreaExit);
    }

    private void OnDestroy() {
        EventDispatcher<TriggerLightAreaEnterEvent>.Unsubscribe(OnTriggerAreaEnter);
        EventDispatcher<TriggerLightAreaExitEvent>.Unsubscribe(OnTriggerAreaExit);
    }

    public void OnTriggerAreaEnter(TriggerLightAreaEnterEvent eventParams) {
        mTriggerCount++;
        mLight.enabled = Type == ToggleLightType.EnableOnTriggerEnter;
    }

    public void OnTriggerAreaExit(TriggerLightAreaExitEvent eventParams) {
        mTriggerCount--;
        if (mTriggerCount == 0) {
            mLight.enabled = Type != ToggleLightType.EnableOnTriggerEnter;
        }
    }
}
