public interface IUITonicSlotDelegate
{
    void OnTonicSlotSelected(Tonic tonic);

    void OnTonicSlotSubmit(Tonic tonic);

    void OnTonicSlotRemove(Tonic tonic);

    void OnTonicSlotCancel();
}
