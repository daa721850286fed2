public interface ITriggerObserver {
    void OnTriggerAreaEnter();
    void OnTriggerAreaExit();
}
