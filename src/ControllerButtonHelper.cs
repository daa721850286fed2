/*
 * Shows the button glyph for one input action on a UI Image. It asks the TextManager for the
 * sprite on Start and again each time a DesktopControllersUpdatedEvent arrives.
 */
using UnityEngine;
using UnityEngine.UI;

[DisallowMultipleComponent]
[RequireComponent(typeof(Image))]
public class ControllerButtonHelper : MonoBehaviour
{	
	[TooltipAttribute("Use MainPlayer unless you need a specific player.")]
	public PlayerType playerType = PlayerType.MainPlayer;

	[Rewired.ActionIdProperty(typeof(RewiredConsts.Action))]
	public int actionIdentifier = 35;

	private Image image = null;
        
    void Awake()
    {
		image = GetComponent<Image>();
    }

	void Start()
	{
		UpdateButton();

		// Subscribes after the first refresh, and OnDestroy removes this handler, so each
		// subscription is paired with an unsubscription.
		EventDispatcher<DesktopControllersUpdatedEvent>.Subscribe(OnDesktopControllersUpdatedEvent);
	}

	void OnDestroy()
	{
		EventDispatcher<DesktopControllersUpdatedEvent>.Unsubscribe(OnDesktopControllersUpdatedEvent);
	}
		

	public void UpdateButton()
	{
		// Does nothing when no TextManager exists yet. A null sprite leaves the Image's current
		// sprite in place, so a missing glyph never blanks the button.
		TextManager textManager = ( MonoBehaviourSingleton<TextManager>.exists ? MonoBehaviourSingleton<TextManager>.instance : null );
		if (textManager != null)
		{
			Sprite sprite = textManager.GetButtonSprite(playerType, actionIdentifier);
			if (sprite != null)
			{
				image.sprite = sprite;
			}
		}
	}

	void OnDesktopControllersUpdatedEvent(DesktopControllersUpdatedEvent ev)
	{
		UpdateButton();
	}
}
