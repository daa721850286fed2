/*
 * Keeps one model, animator and animation event handler per player transformation and shows at
 * most one of them at a time. SetTransformation hides every model, shows the chosen one and makes
 * it the current item, which the Get...Current methods read. Awake hides all models and selects
 * YL.
 */
using System;
using UnityEngine;

[Serializable]
public class PlayerXFModels : MonoBehaviour
{
	public enum TransformationsID : int
	{
		Null,

		YookaLaylee,

		XFBush,
		XFPlough,
		XFShoal,
		XFCasino,
		XFSpaceship,
        XFYookaSolo,

        YL,
    }
    
    public enum YookaLayleeAnimationLayers
    {
        Base,
        Head,
        MinecartShoot,
        MinecartHitReact,
        MinecartAcceleration
	}

    /// <summary>
    /// Data for one transformation, filled in the Inspector; SetEnable toggles only the model's
    /// GameObject.
    /// </summary>
    [Serializable]
	public class Item
	{
		public TransformationsID ID;
		public GameObject XFModel;
		public Animator XFAnimator;
		public PlayerAnimationEventHandler XFPlayerAnimationEventHandler;

		public void SetEnable(bool status)
		{
			XFModel.SetActive(status);
		}

		public void MyStart()
		{
		}
	}

	[Header("Data per player transform (this data is setup in Inspector)")] 
	public Item YookaLaylee;

	public Item XFBush, XFPlough, XFShoal, XFCasino, XFSpaceship, XFYookaSolo;
	
	public Item YL;

	/// <summary>
	/// Defaults to Null, so the first SetTransformation call in Awake is never skipped as a repeat.
	/// </summary>
	[Space(10)] private TransformationsID mCurrentTransformationID;

	private Item mCurrentItem = null;

	/// <summary>
	/// A new transformation needs its Item field listed here, in Awake and in the SetTransformation
	/// switch.
	/// </summary>
	private void disableAllTransformations()
	{
		YookaLaylee.SetEnable(false);
		XFBush.SetEnable(false);
		XFPlough.SetEnable(false);
		XFShoal.SetEnable(false);
		XFCasino.SetEnable(false);
        XFSpaceship.SetEnable(false);
        XFYookaSolo.SetEnable(false);

        YL.SetEnable(false);
	}
    
	/// <summary>
	/// These getters need a current item; after SetTransformation(Null) the item is null and they
	/// throw NullReferenceException.
	/// </summary>
	public GameObject GetModelCurrent()
	{
		return mCurrentItem.XFModel;
	}
    
    public Animator GetAnimatorCurrent()
	{
		return mCurrentItem.XFAnimator;
	}

    public PlayerAnimationEventHandler GetPlayerAnimationEventHandlerCurrent()
    {
		return mCurrentItem.XFPlayerAnimationEventHandler;
    }

    public void SetTransformation(TransformationsID newTransformation)
	{
		// Repeating the current ID changes nothing, not even the visible model.
		if (mCurrentTransformationID == newTransformation)
		{
			return;
		}
				
		disableAllTransformations();

		switch (newTransformation)
		{
			case TransformationsID.YookaLaylee:
				YookaLaylee.SetEnable(true);
                mCurrentItem = YookaLaylee;
				break;

			case TransformationsID.XFBush:
				XFBush.SetEnable(true);
                mCurrentItem = XFBush;
				break;
			
			case TransformationsID.XFPlough:
				XFPlough.SetEnable(true);
                mCurrentItem = XFPlough;
				break;

			case TransformationsID.XFShoal:
				XFShoal.SetEnable(true);
                mCurrentItem = XFShoal;
                break;

			case TransformationsID.XFCasino:
				XFCasino.SetEnable(true);
                mCurrentItem = XFCasino;
                break;

			case TransformationsID.XFSpaceship:
				XFSpaceship.SetEnable(true);
                mCurrentItem = XFSpaceship;
                break;

            case TransformationsID.XFYookaSolo:
                XFYookaSolo.SetEnable(true);
                mCurrentItem = XFYookaSolo;
                break;

            case TransformationsID.YL:
				YL.SetEnable(true);
                mCurrentItem = YL;
				break;

            // Null or any unmatched ID leaves every model hidden and no current item.
            default:
                mCurrentItem = null;
                break;
        }

		mCurrentTransformationID = newTransformation;
	}

	private void Awake()
	{
		this.YookaLaylee.MyStart();

		this.XFBush.MyStart();
		this.XFPlough.MyStart();
		this.XFShoal.MyStart();
		this.XFCasino.MyStart();
		this.XFSpaceship.MyStart();
        this.XFYookaSolo.MyStart();

        this.YL.MyStart();

		this.disableAllTransformations();


        // Selects YL at startup, so the getters have an item once this Awake has run.
        SetTransformation(TransformationsID.YL);

    }

    public TransformationsID GetCurrentTransformationID ()
    {
        return mCurrentTransformationID;
    }
}
