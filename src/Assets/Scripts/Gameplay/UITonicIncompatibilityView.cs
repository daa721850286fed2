/*
 * Popup that writes incompatible tonic names into fixed text slots and moves the list to a given
 * position.
 */
using UnityEngine;
using UnityEngine.UI;

public class UITonicIncompatibilityView : UIViewController
{
    public UITextController[] IncompatibleTonicTextControllers;
    public RectTransform IncompatibleTonicListTransform;

    public float IncompatibilityPopupDelay;

    /// <summary>
    /// Slots are filled in order; there must be at least as many controllers as names.
    /// </summary>
    public void UpdateTonicImcompatibilityNames(string[] incompatibleTonicNames)
    {
        for (int i = 0; i < incompatibleTonicNames.Length; i++)
        {
            IncompatibleTonicTextControllers[i].Text = incompatibleTonicNames[i];
        }
    }

    public void SetViewPosition(Vector3 position)
    {
        IncompatibleTonicListTransform.position = position;
    }
}
