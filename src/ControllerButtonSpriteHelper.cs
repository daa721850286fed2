/*
 * Shows the button glyph for one input action on a world-space SpriteRenderer. It asks the
 * TextManager for the sprite on Start and again on each DesktopControllersUpdatedEvent.
 */
using UnityEngine;
using UnityEngine.UI;

[DisallowMultipleComponent]
[RequireComponent(typeof(SpriteRenderer))]
public class ControllerButtonSpriteHelper : MonoBehaviour
{	
	[TooltipAttribute("Use MainPlayer unless you need a specific player.")]
	public PlayerType playerType = PlayerType.MainPlayer;

	[Rewired.ActionIdProperty(typeof(RewiredConsts.Action))]
	public int actionIdentifier = 35;

	private SpriteRenderer spriteRenderer = null;
        
    void Awake()
    {
		// The renderer is cached in Awake, so UpdateButton can run from Start or from the event
		// without looking it up again.
		spriteRenderer = GetComponent<SpriteRenderer>();
    }

	void Start()
	{
		UpdateButton();

		// OnDestroy removes this handler, pairing the subscription made here.
		EventDispatcher<DesktopControllersUpdatedEvent>.Subscribe(OnDesktopControllersUpdatedEvent);
	}

	void OnDestroy()
	{
		EventDispatcher<DesktopControllersUpdatedEvent>.Unsubscribe(OnDesktopControllersUpdatedEvent);
	}

	public void UpdateButton()
	{
		// Skips the update when no TextManager exists. A null sprite keeps the renderer's current
		// sprite rather than clearing it.
		TextManager textManager = ( MonoBehaviourSingleton<TextManager>.exists ? MonoBehaviourSingleton<TextManager>.instance : null );
		if (textManager != null)
		{
			Sprite sprite = textManager.GetButtonSprite(playerType, actionIdentifier);
			if (sprite != null)
			{
				spriteRenderer.sprite = sprite;
			}
		}
	}

	void OnDesktopControllersUpdatedEvent(DesktopControllersUpdatedEvent ev)
	{
		UpdateButton();
	}
}
