/*
 * Shows the equipped tonic slots and the resulting quill multiplier, and opens the tonic menu
 * container. Opening dispatches OpenTonicMenuContainerEvent so the menu draws in front of Canvas,
 * and hides these slots. While this view is shown it listens for CancelTonicMenuContainerEvent to
 * show the slots again and recompute the multiplier.
 */
using System.Collections.Generic;
using UnityEngine;

public class UITonicSelectionViewController : UIViewController
{
	public UITonicSlotController EquippedSlotsController;
	public UITextController QuillMultiplier;
    public Canvas Canvas;

    private List<Tonic> mMultiplierTonics = new List<Tonic>(TonicManager.NumberOfEquippableTonics);
    /// <summary>
    /// One event instance is reused and refilled on every open.
    /// </summary>
    private OpenTonicMenuContainerEvent mOpenTonicMenuContainerEvent = new OpenTonicMenuContainerEvent();
    
    #region Unity Behaviour
    void OnDestroy()
    {
        EventDispatcher<CancelTonicMenuContainerEvent>.Unsubscribe(OnCancelTonicMenuContainerEvent);
	}
    #endregion

    public void OpenTonicMenu()
	{
        mOpenTonicMenuContainerEvent.EnableBackground = true;
        mOpenTonicMenuContainerEvent.CanvasToDrawInFrontOf = Canvas;

        EventDispatcher<OpenTonicMenuContainerEvent>.Dispatch(mOpenTonicMenuContainerEvent);
		EquippedSlotsController.Hide(false);
    }

	public override void Show(bool immediate = false)
	{
		base.Show(immediate);
		ShowEquippedTonicInfo();
		EventDispatcher<CancelTonicMenuContainerEvent>.Subscribe(OnCancelTonicMenuContainerEvent);
	}

	public override void Hide(bool immediate = false)
	{
		base.Hide(immediate);
		EventDispatcher<CancelTonicMenuContainerEvent>.Unsubscribe(OnCancelTonicMenuContainerEvent);
	}

	/// <summary>
	/// Adds every non-null slot tonic, duplicates included; the text reads e.g. "1.5x".
	/// </summary>
	private float GetQuillMultiplier()
	{
		TonicManager manager = DestroyableMonoBehaviourSingleton<TonicManager>.instance;
		mMultiplierTonics.Clear();
		for (int i = 0; i < EquippedSlotsController.Slots.Length; i++)
		{
			Tonic tonic = EquippedSlotsController.GetTonicOfTonicSlotIndex(i);
			if (tonic != null)
			{
				mMultiplierTonics.Add(tonic);
			}
		}
		return TonicManager.CalculateQuillMultiplier(mMultiplierTonics);
	}


	public void OnCancelTonicMenuContainerEvent(CancelTonicMenuContainerEvent ev)
	{
		ShowEquippedTonicInfo();
	}

	private void ShowEquippedTonicInfo()
	{
		EquippedSlotsController.Show(false);
		QuillMultiplier.Text = string.Format("{0:0.0}x", GetQuillMultiplier()); 
	}
}
