/*
 * Base class for selectable map markers. Event-system select, submit and cancel events are
 * forwarded to selectDelegate, together with the index and marker type stored by SetItem. The
 * class also runs a highlight scale tween, with start and stop sounds posted on the map audio
 * source. It activates the marker either by playing the reveal animation or by going straight to
 * the revealed state.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class UIMenuMapItemController : MonoBehaviour, ISelectHandler, ICancelHandler, ISubmitHandler
{
	/// <summary>
	/// Must be assigned before the marker receives any select, submit or cancel event.
	/// </summary>
	public IUIMapSelectionDelegate selectDelegate;

	public AK.Wwise.Event AKStartHighlight;

	public AK.Wwise.Event AKStopHighlight;

	public UIMarkerRevealController MarkerRevealController;

	private int mIndex;

	private MarkerType mMarkerType;

	private UIElementTween mElementTween;

	private TweenParams mHighlightScaleTween;

	private GameObject mMapAudioSource;

	public bool IsMarkerActive => base.gameObject.activeInHierarchy;

	/// <summary>
	/// Subclasses override this and call it first, so the element tween is always cached.
	/// </summary>
	public virtual void Awake()
	{
		mElementTween = this.GetComponentWithAssert<UIElementTween>();
	}

	public virtual void SetItem(int index, MarkerType markerType, TweenParams scaleTweenParams, GameObject mapAudioSorce)
	{
		mIndex = index;
		mMarkerType = markerType;
		mHighlightScaleTween = scaleTweenParams;
		mMapAudioSource = mapAudioSorce;
	}

	public void OnSelect(BaseEventData eventData)
	{
		selectDelegate.OnSelectionChange(mIndex, mMarkerType);
	}

	public void OnSubmit(BaseEventData eventData)
	{
		selectDelegate.OnSelectionSubmit(mIndex, mMarkerType);
	}

	public void OnCancel(BaseEventData eventData)
	{
		selectDelegate.OnSelectionCancel();
	}

	public void InitHighlightTween(float highlightScale)
	{
		mElementTween.Initialise(null);
		// Scales from the current size to that size times highlightScale; for example, a scale of
		// 1 becomes 1.2 when highlightScale is 1.2. The tween has no delegate.
		mElementTween.SetScaleTween(base.transform.localScale, base.transform.localScale * highlightScale, mHighlightScaleTween);
		AKStartHighlight.Post(mMapAudioSource);
	}

	public void StopHighlightTween()
	{
		mElementTween.ForceStop();
		AKStopHighlight.Post(mMapAudioSource);
	}

	public void StartMarkerReveal()
	{
		base.gameObject.SetActive(value: true);
		MarkerRevealController.RevealMarker();
	}

	public void MarkerAlreadyRevealed()
	{
		base.gameObject.SetActive(value: true);
		// Skips the animation by applying the revealed end state directly.
		MarkerRevealController.OnMarkerRevealfinish();
	}
}
