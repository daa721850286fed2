/*
 * Write-only text, alpha and colour setters that forward to a TMP_Text on the same object, looked
 * up on first need.
 */
using UnityEngine;
using TMPro;

public class UITextController : UIElementControllerBase
{
	// Model
	TMP_Text mText = null;

	public string Text
	{
		set
		{
			// Looking up here as well lets the setters work when called before Awake; if no
			// TMP_Text is found the value is dropped.
			CheckComponents();
			if (mText != null)
			{
				mText.text = value;
			}
		}
	}

	public float Alpha
	{
		set
		{
			CheckComponents();
			if (mText != null)
			{
				mText.alpha = value;
			}
		}
	}

	public Color Color
	{
		set
		{
			CheckComponents();
			if (mText != null)
			{
				mText.color = value;
			}
		}
	}

	protected override void Awake()
	{
		base.Awake();
		CheckComponents();
	}

	private void CheckComponents()
	{
		if (!mText)
		{
			mText = this.GetComponentWithAssert<TMP_Text>();
		}
	}
}
