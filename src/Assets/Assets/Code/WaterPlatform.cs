/*
 * Runs a repeating water eruption. After an initial wait and a dormant period, a top piece tweens
 * toward a target of Height on Y, a base piece then tweens after it, and the cycle returns to
 * dormant. FixedUpdate times only the two waiting states; once the top tween starts, tween
 * callbacks advance the cycle and fire Animator triggers. A PostObjectResetEvent reruns
 * Initialise. With AlwaysFullyOn the cycle is skipped and the top stays raised with bobbing and
 * the force volume on.
 */
using UnityEngine;
using UnityEngine.Assertions;

public class WaterPlatform : MonoBehaviour
{
	private static readonly int AnimatorStateDormantHash = Animator.StringToHash("Off / Dormant (Simmering)");
	private static readonly int AnimatorEnterEruptingHash = Animator.StringToHash("EnterErupting");
	private static readonly int AnimatorEnterMovingHash = Animator.StringToHash("EnterMoving");
	private static readonly int AnimatorEnterVanishingHash = Animator.StringToHash("EnterVanishing");
	private static readonly int AnimatorEnterDisappearHash = Animator.StringToHash("EnterDisappear");

	enum StateEnum
	{
		InitialWait,
		Dormant,
		Moving
	}

	public Animator			  Animator;
	public ObjectBob		  TopObjectBob;
	public SimpleTweenerFixedUpdate TopTweener;
	public SimpleTweenerFixedUpdate BaseTweener;
	public AddForceVolume	  AddForceVolume;
	public bool				  AlwaysFullyOn;
	public float			  InitialWaitSeconds;
	public float			  DormantSeconds;
	public float			  EruptionSeconds;
	public float			  FullyOnSeconds;
	public float			  TopMovingSeconds;
	public float			  BaseMovingSeconds;
	public float			  Height				                   = 10.0f;
	public TweenCurve		  TopTweenCurve;
	public TweenCurve		  BaseTweenCurve;

	private ObjectEventDispatcher mObjectEventDispatcher;
	private StateEnum mState;
	/// <summary>
	/// These are captured in Awake before any tween moves the pieces. ResetTransforms and the
	/// target maths treat them as the rest positions.
	/// </summary>
	private Vector3 mTopStartPosition;
	private Vector3 mBaseStartPosition;
	private Timer	mTimer			 = new Timer();


	private void Awake()
	{
		mObjectEventDispatcher = this.GetComponentWithAssert<ObjectEventDispatcher>();
		mObjectEventDispatcher.Subscribe<PostObjectResetEvent>(OnPostObjectResetEvent);

		mTopStartPosition  = TopTweener.transform.position;
		mBaseStartPosition = BaseTweener.transform.position;
	}

	private void Start()
	{
		Initialise();
	}

	private void OnDestroy()
	{
		mObjectEventDispatcher.Unsubscribe<PostObjectResetEvent>(OnPostObjectResetEvent);
	}

	/// <summary>
	/// Returns early while paused, and OnDisable does the same. A disable and enable pair during a
	/// pause therefore leaves the callbacks and the Animator untouched.
	/// </summary>
	private void OnEnable()
	{
		if(Singleton<PauseController>.instance.IsPaused)
		{
			return;
		}

		TopTweener.Tween.AddCallback(OnTopTweenerStart,				TweenCallbackType.Start);
		TopTweener.Tween.AddCallback(OnTopTweenerPostStartDelay,	TweenCallbackType.PostStartDelay);
		TopTweener.Tween.AddCallback(OnTopTweenerPreEndDelay,		TweenCallbackType.PreEndDelay);
		TopTweener.Tween.AddCallback(OnTopTweenerFinish,			TweenCallbackType.Finish);

		BaseTweener.Tween.AddCallback(OnBaseTweenerPostStartDelay,	TweenCallbackType.PostStartDelay);
		BaseTweener.Tween.AddCallback(OnBaseTweenerPreEndDelay,		TweenCallbackType.PreEndDelay);
		BaseTweener.Tween.AddCallback(OnBaseTweenerFinish,			TweenCallbackType.Finish);

		// Resyncs the Animator with mState. On the first enable, which runs before Start, mState
		// is still its default InitialWait, so the dormant state plays.
		InitialiseAnimator(mState);
	}

	private void OnDisable()
	{
		if(Singleton<PauseController>.instance.IsPaused)
		{
			return;
		}

		TopTweener.Tween.RemoveCallback(OnTopTweenerStart,				TweenCallbackType.Start);
		TopTweener.Tween.RemoveCallback(OnTopTweenerPostStartDelay,		TweenCallbackType.PostStartDelay);
		TopTweener.Tween.RemoveCallback(OnTopTweenerPreEndDelay,		TweenCallbackType.PreEndDelay);
		TopTweener.Tween.RemoveCallback(OnTopTweenerFinish,				TweenCallbackType.Finish);

		BaseTweener.Tween.RemoveCallback(OnBaseTweenerPostStartDelay,	TweenCallbackType.PostStartDelay);
		BaseTweener.Tween.RemoveCallback(OnBaseTweenerPreEndDelay,		TweenCallbackType.PreEndDelay);
		BaseTweener.Tween.RemoveCallback(OnBaseTweenerFinish,			TweenCallbackType.Finish);
	}

	/// <summary>
	/// When the dormant timer expires, the top tween is set up and enabled. Its Start callback then
	/// switches mState to Moving.
	/// </summary>
	private void FixedUpdate()
	{
		switch(mState)
		{
			case StateEnum.InitialWait:
			{
				if(mTimer.Update())
				{
					EnterDormant();
				}
				break;
			}
			case StateEnum.Dormant:
			{
				if(mTimer.Update())
				{
					TopTweener.InitialiseTween();
					TopTweener.enabled = true;
				}
				break;
			}
		}
	}

	private void OnPostObjectResetEvent(PostObjectResetEvent eventParams)
	{
		Initialise();
	}

	/// <summary>
	/// Runs from Start and after each object reset. EnterDormant runs first so its cleanup is
	/// reused. The timer and state are then overwritten, so the first wait lasts InitialWaitSeconds
	/// and not DormantSeconds.
	/// </summary>
	private void Initialise()
	{
		ResetTransforms();

		TopObjectBob.enabled = false;
		AddForceVolume.gameObject.SetActive(false);

		// The top timeline is an EruptionSeconds delay, then TopMovingSeconds of movement, then
		// FullyOnSeconds held before Finish starts the base tween.
		var topTweenerParams = new TweenParams
		{
			Mode				= TweenMode.Once,
			Duration			= TopMovingSeconds,
			StartDelay			= EruptionSeconds,
			EndDelay			= FullyOnSeconds,
			Ease				= TopTweenCurve.TweenType,
			AnimationCurve		= TopTweenCurve.AnimationCurve
		};		
		TopTweener.Params	= topTweenerParams;
		TopTweener.Target	= new Vector3(0.0f, Height, 0.0f);
		TopTweener.enabled	= false;

		var baseTweenParams = new TweenParams
		{
			Mode				= TweenMode.Once,
			Duration			= BaseMovingSeconds,
			StartDelay			= 0.0f,
			EndDelay			= 0.0f,
			Ease				= BaseTweenCurve.TweenType,
			AnimationCurve		= BaseTweenCurve.AnimationCurve
		};
		BaseTweener.Params	= baseTweenParams;
		// Shifts the top target by the gap between the start positions. For example, top start
		// (0,2,0), base start (0,0,0) and Height 10 give (0,12,0), the point EnterAlwaysFullyOn
		// places the top at.
		BaseTweener.Target	= TopTweener.Target + (mTopStartPosition - mBaseStartPosition);
		BaseTweener.enabled	= false;

		if(AlwaysFullyOn)
		{
			EnterAlwaysFullyOn();
		}
		else
		{
			EnterDormant();
			mTimer.TimeLimit = InitialWaitSeconds;
			mTimer.ResetAndStartTimer();
			mState = StateEnum.InitialWait;
		}
	}

	private void InitialiseAnimator(StateEnum state)
	{
		switch(state)
		{
			case StateEnum.InitialWait:
			case StateEnum.Dormant:
			{
				Animator.Play(AnimatorStateDormantHash);
				break;
			}
			case StateEnum.Moving:
			{
				Animator.SetTrigger(AnimatorEnterMovingHash);
				break;
			}
		}
	}

	/// <summary>
	/// Both tweeners stay disabled from Initialise. Because mState is Moving, FixedUpdate does
	/// nothing.
	/// </summary>
	private void EnterAlwaysFullyOn()
	{
		TopObjectBob.enabled = true;
		AddForceVolume.gameObject.SetActive(true);
		TopTweener.transform.position = mTopStartPosition + new Vector3(0.0f, Height, 0.0f);
		mState = StateEnum.Moving;

		if(Animator.isActiveAndEnabled)
		{
			InitialiseAnimator(StateEnum.Moving);
		}
	}

	/// <summary>
	/// Returns both pieces to rest, clears pending triggers and restarts the DormantSeconds
	/// countdown. It is reached from Initialise, the initial wait and the end of the base tween.
	/// </summary>
	private void EnterDormant()
	{
		ResetTransforms();
		ResetAnimatorTriggers();

		TopObjectBob.enabled	= false;
		AddForceVolume.gameObject.SetActive(false);
		TopTweener.enabled		= false;
		BaseTweener.enabled		= false;

		mTimer.TimeLimit = DormantSeconds;
		mTimer.ResetAndStartTimer();
		mState = StateEnum.Dormant;

		if(Animator.isActiveAndEnabled)
		{
			InitialiseAnimator(StateEnum.Dormant);
		}
	}

	private void ResetTransforms()
	{
		BaseTweener.transform.position	= mBaseStartPosition;
		TopTweener.transform.position	= mTopStartPosition;
	}

	/// <summary>
	/// Clears all four triggers so one left set from the last cycle cannot fire after dormant is
	/// replayed.
	/// </summary>
	private void ResetAnimatorTriggers()
	{
		if(!Animator.isActiveAndEnabled)
		{
			return;
		}

		Animator.ResetTrigger(AnimatorEnterEruptingHash);
		Animator.ResetTrigger(AnimatorEnterMovingHash);
		Animator.ResetTrigger(AnimatorEnterVanishingHash);
		Animator.ResetTrigger(AnimatorEnterDisappearHash);
	}

	/// <summary>
	/// The cycle runs through these callbacks: erupting on top start; moving and force on after the
	/// delay; bobbing before the end delay; then the base tween, whose callbacks set vanishing and
	/// disappear and whose finish returns to dormant.
	/// </summary>
	private void OnTopTweenerStart()
	{
		Animator.SetTrigger(AnimatorEnterEruptingHash);
		mState = StateEnum.Moving;
	}

	private void OnTopTweenerPostStartDelay()
	{
		Animator.SetTrigger(AnimatorEnterMovingHash);
		AddForceVolume.gameObject.SetActive(true);
	}

	public void OnTopTweenerPreEndDelay()
	{
		TopObjectBob.enabled = true;
	}

	private void OnTopTweenerFinish()
	{
		BaseTweener.InitialiseTween();
		BaseTweener.enabled = true;
	}

	private void OnBaseTweenerPostStartDelay()
	{
		Animator.SetTrigger(AnimatorEnterVanishingHash);
	}

	private void OnBaseTweenerPreEndDelay()
	{
		Animator.SetTrigger(AnimatorEnterDisappearHash);
	}

	private void OnBaseTweenerFinish()
	{
		EnterDormant();
	}
}
