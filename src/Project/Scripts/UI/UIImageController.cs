using UnityEngine;
using UnityEngine.UI;

public class UIImageController : UIElementControllerBase
{
	// Model
	Image mImage = null;

	public Sprite TheSprite
	{
		set
		{
			CheckComponents();
			if (mImage != null)
			{
				mImage.sprite = value;
			}
		}
	}

	public float Alpha
	{
		set
		{
			CheckComponents();
			if (mImage != null)
			{
				Color color = mImage.color;
				color.a = value;
				mImage.color = color;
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
		if (!mImage)
		{
			mImage = this.GetComponentWithAssert<Image>();
		}
	}
}
