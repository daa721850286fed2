/*
 * One row of the save slot list. SetItem stores the row's index and fills its preview. Select,
 * submit and cancel events are forwarded with that index to SelectDelegate, which
 * UISaveSelectionViewController assigns each time it shows.
 */
using UnityEngine.EventSystems;

public class UISaveListItemController : UnityEngine.MonoBehaviour, ISelectHandler, ICancelHandler, ISubmitHandler
{
	public IUIListSelectionDelegate SelectDelegate;

	public UISavegamePreviewViewController SavegamePreviewViewController;

	private int mIndex;

	public void SetItem(int index, Profile.SavegamePreview savegamePreview)
	{
		mIndex = index;
		SavegamePreviewViewController.SetSavegamePreview(savegamePreview);
	}

	public void OnSelect(BaseEventData eventData)
	{
		SelectDelegate.OnSelectionChange(mIndex);
	}

	public void OnSubmit(BaseEventData eventData)
	{
		SelectDelegate.OnSelectionSubmit(mIndex);
	}

	public void OnCancel(BaseEventData eventData)
	{
		SelectDelegate.OnSelectionCancel();
	}
}
