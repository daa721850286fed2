namespace Rewired.Integration.UnityUI
{
    /// <summary>
    /// Specifies the type of input the pointer as originating from.
    /// </summary>
    public enum PointerEventType
    {
        /// <summary>
        /// Mouse pointer.
        /// </summary>
        Mouse = 0,

        /// <summary>
        /// Touch pointer.
        /// </summary>
        Touch = 1
    }
}
