/*
 * Drives one Unity camera from a set of logical game cameras: player cameras looked up by type,
 * and situational cameras stacked on top of them. Each frame the logical cameras update their
 * poses. In LateUpdate the real transform and lens are then copied from the running transition
 * camera, or otherwise from the current game camera, and shake is added on top. Activate and
 * deactivate requests that arrive during a transition are queued in mPendingTransitions and
 * resolved once it finishes. Player camera requests form a stack of types, and depth of field,
 * culling mask and screen scale helpers are exposed alongside.
 */
using System;
using System.Collections.Generic;
using ThreeEyedGames;
using UnityEngine;
using UnityStandardAssets.ImageEffects;

/// <summary>
/// Instance returns null whenever the base singleton reports no instance exists, so callers must
/// handle null.
/// </summary>
public class CameraManager : DestroyableMonoBehaviourSingleton<CameraManager>
{
    /// <summary>
    /// The player camera that is shown when no situational camera is on top; while a situational
    /// camera is active it can be swapped without a transition.
    /// </summary>
    public GameCamera CurrentPlayerCamera;
    public TransitionCamera DefaultTransitionIn;
    public TransitionCamera DefaultTransitionOut;
    /// <summary>
    /// Kept in activation order; TryDeactivateCamera falls back to the second-to-last entry, so the
    /// last entry is treated as the one on screen.
    /// </summary>
    public List<GameCamera> ActiveSituationalCameras = new List<GameCamera>();
    public List<PlayerCameraPair> PlayerCameras = new List<PlayerCameraPair>();

    /// <summary>
    /// Assigning NextCamera activates that camera in the next LateUpdate, after which it is
    /// cleared.
    /// </summary>
    public DevOnly Dev;
    /// <summary>
    /// Camera whose pose drives the transform when no transition runs; it changes only when a
    /// transition finishes, or in the reset and deactivate-all paths.
    /// </summary>
    private GameCamera mCurrentGameCamera;

    /// <summary>
    /// Non-null while a transition plays; while it is set, new activate and deactivate requests are
    /// queued instead of run.
    /// </summary>
    private TransitionCamera mCurrentTransitionCamera;

    /// <summary>
    /// Requests deferred during a transition; ResolvePendingTransitions starts only the newest one
    /// and discards or trims the rest.
    /// </summary>
    private List<Transition> mPendingTransitions = new List<Transition>();
    private Dictionary<PlayerCameraTypes, GameCamera> mPlayerCameras = new Dictionary<PlayerCameraTypes, GameCamera>();
    /// <summary>
    /// Stack of requested player camera types; the last entry is the one that should be visible,
    /// and the same type can appear more than once.
    /// </summary>
    private List<PlayerCameraTypes> mRequestedPlayerCameras = new List<PlayerCameraTypes>();

    private CameraShakeManager mCameraShake;
    private CameraScreenScale mScreenScale;
    private Camera mCameraComponent;

    private DepthOfField mDoFComponent;
    /// <summary>
    /// Settings read from the component in Awake; ResetDepthOfField restores these unless
    /// SetDepthOfField replaced them as the default.
    /// </summary>
    private DepthOfFieldParams mDefaultDoF;

    private DecaliciousRenderer mDecaliciousRenderer;

    public static CameraManager Instance
    {
        get { return exists ? instance : null; }
    }

    public Camera Camera
    {
        get { return mCameraComponent; }
    }

    public CameraShakeManager ShakeManager
    {
        get { return mCameraShake; }
    }

    public CameraScreenScale ScreenScale
    {
        get { return mScreenScale; }
    }

	public DecaliciousRenderer DecaliciousRenderer {
		get { return mDecaliciousRenderer; }
	}

	/// <summary>
	/// The original mask is saved on the first override only, so stacked overrides still restore
	/// the mask from before any override.
	/// </summary>
	private bool mIsCullingMaskOverridden;
    private int mOriginalCullingMask;

    /// <summary>
    /// Player camera that a transition is leading to; it keeps updating alongside the current one
    /// and is promoted when that transition finishes.
    /// </summary>
    private GameCamera mNextPlayerCamera;

	protected override void Awake()
	{
        base.Awake();

	    mCameraShake = this.GetComponentWithAssert<CameraShakeManager>();
		mCameraComponent = this.GetComponentWithAssert<Camera>();
		mScreenScale = this.GetComponentWithAssert<CameraScreenScale>();
		mDecaliciousRenderer = this.GetComponentWithAssert<DecaliciousRenderer>();
		
        mDoFComponent = GetComponent<DepthOfField>();
		// Dictionary.Add throws on a duplicate key, so each PlayerCameraTypes value may appear
		// only once in PlayerCameras.
		for (int i = 0; i < PlayerCameras.Count; i++)
		{
		    PlayerCameraPair pair = PlayerCameras[i];
            mPlayerCameras.Add(pair.Type, pair.Camera);
		}
	    // Depth of field is optional; without the component mDefaultDoF keeps its default value.
	    if (mDoFComponent)
	    {
	        CopyDoFParams(ref mDefaultDoF);
	    }

        // Starts with nothing active; the first ActivateCamera or ActivatePlayerCamera call
        // decides what is shown.
        ActiveSituationalCameras.Clear();
        CurrentPlayerCamera = null;
	    mCameraComponent.enabled = true;
	}

	/// <summary>
	/// Logical cameras compute their poses here; the real camera only reads those poses in
	/// LateUpdate.
	/// </summary>
	private void Update()
	{
        for (int i = 0; i < ActiveSituationalCameras.Count; i++)
        {
            ActiveSituationalCameras[i].CameraUpdate();
        }
	    if (CurrentPlayerCamera != null)
	    {
	        CurrentPlayerCamera.CameraUpdate();
	    }

        if (mNextPlayerCamera)
	    {
	        mNextPlayerCamera.CameraUpdate();
	    }
	}

	private void LateUpdate()
	{
	    for (int i = 0; i < ActiveSituationalCameras.Count; i++)
	    {
	        ActiveSituationalCameras[i].CameraLateUpdate();
	    }
        if (CurrentPlayerCamera != null)
        {
            CurrentPlayerCamera.CameraLateUpdate();
        }
	    if (mNextPlayerCamera)
	    {
	        mNextPlayerCamera.CameraLateUpdate();
	    }

        // Runs after every game camera's late update, so it sees their poses for this frame.
        if (mCurrentTransitionCamera)
	    {
	        mCurrentTransitionCamera.CameraLateUpdate();
	    }

	    // A running transition takes precedence over the game camera, and the lens settings are
	    // copied along with the pose.
	    if (mCurrentTransitionCamera)
	    {
	        transform.SetPositionAndRotation(mCurrentTransitionCamera.CameraPosition, mCurrentTransitionCamera.CameraRotation);
	        mCameraComponent.fieldOfView = mCurrentTransitionCamera.CameraFOV;
	        mCameraComponent.orthographic = mCurrentTransitionCamera.Orthographic;
	        mCameraComponent.orthographicSize = mCurrentTransitionCamera.OrthographicSize;
	    }
        else if(mCurrentGameCamera)
	    {
	        SetCurrentCameraPositionAndRotationImmediatly();
	        mCameraComponent.fieldOfView = mCurrentGameCamera.CameraFOV;
	        mCameraComponent.orthographic = mCurrentGameCamera.Orthographic;
	        mCameraComponent.orthographicSize = mCurrentGameCamera.OrthographicSize;
        }

        // Shake runs after this frame's pose is written, so its offset lands on top of that pose.
        UpdateCameraShake();

		// On finish the transition's target becomes the current game camera, and the transition's
		// final lens values are kept.
		if(mCurrentTransitionCamera && mCurrentTransitionCamera.HasTransitionFinished)
		{
		    LogCurrentCameras();
		    mCurrentGameCamera = mCurrentTransitionCamera.TargetCamera;
            mCameraComponent.fieldOfView = mCurrentTransitionCamera.CameraFOV;
		    mCameraComponent.orthographic = mCurrentTransitionCamera.Orthographic;
		    mCameraComponent.orthographicSize = mCurrentTransitionCamera.OrthographicSize;

            mCurrentTransitionCamera = null;
		    // Completes a player camera swap started by DeactivatePlayerCamera or
		    // DeactivateAllNonPlayerCameras: the old player camera is shut down and the incoming
		    // one is promoted.
		    if (mCurrentGameCamera == mNextPlayerCamera)
		    {
                CurrentPlayerCamera.DeactiveCamera();
		        CurrentPlayerCamera = mCurrentGameCamera;
		        mNextPlayerCamera = null;
		    }
		}

	    // Queued requests start only once no transition runs, and each pass starts at most one of
	    // them.
	    if (mCurrentTransitionCamera == null && mPendingTransitions.Count > 0)
	    {
	        ResolvePendingTransitions();
	    }

        if (Dev.NextCamera != null)
        {
            this.ActivateCamera(Dev.NextCamera);
            Dev.NextCamera = null;
        }
	}

    /// <summary>
    /// Registers and activates targetCamera, then blends to it using transitionCamera, the target's
    /// DefaultTransitionIn, or the manager's DefaultTransitionIn, in that order; a null target is
    /// ignored.
    /// </summary>
    public void ActivateCamera(GameCamera targetCamera, TransitionCamera transitionCamera = null)
    {
        if (targetCamera != null)
        {
            // During a transition the request is queued and replayed later through
            // StartPendingTransition.
            if (mCurrentTransitionCamera != null)
            {
                mPendingTransitions.Add(new Transition(transitionCamera, targetCamera));
                return;
            }
            // IsCameraActive reports a player camera as inactive while any situational camera is
            // active, so in that case the player camera is reassigned and activated again.
            if (!IsCameraActive(targetCamera))
            {
                if (IsPlayerCamera(targetCamera))
                {
                    CurrentPlayerCamera = targetCamera;
                }
                else
                {
                    ActiveSituationalCameras.Add(targetCamera);
                }
                targetCamera.ActivateCamera();
            }

            // If the camera is already the current one, it is only registered and no transition
            // starts.
            if (targetCamera != mCurrentGameCamera)
            {
                StartTransitionIn(targetCamera, transitionCamera);
            }
        }
    }

    /// <summary>
    /// Drops every queued request and every situational camera except the one on screen, then
    /// blends from that one to the player camera, preferring mNextPlayerCamera over
    /// CurrentPlayerCamera.
    /// </summary>
    public void DeactivateAllNonPlayerCameras()
    {
        GameCamera camera = mNextPlayerCamera != null ? mNextPlayerCamera : CurrentPlayerCamera;
        mPendingTransitions.Clear();
        // A running transition is abandoned and the pose snapped; if the player camera is not
        // reported active, it becomes the current camera at once.
        if (mCurrentTransitionCamera != null)
        {
            mCurrentTransitionCamera = null;
            if (!IsCameraActive(camera))
            {
                mCurrentGameCamera = camera;
            }
            SetCurrentCameraPositionAndRotationImmediatly();
        }

        // i-- undoes the increment because DeactivateCamera removes the entry from this list; the
        // current camera is skipped and stays.
        for (int i = 0; i < ActiveSituationalCameras.Count; i++)
        {
            if (mCurrentGameCamera == ActiveSituationalCameras[i])
            {
                continue;
            }
            DeactivateCamera(ActiveSituationalCameras[i]);
            i--;
        }

        // If the player camera is still inactive, a situational camera remains on screen, so a
        // transition out to the player camera starts and queues that camera's deactivation.
        if (!IsCameraActive(camera))
        {
            StartTransitionOut(mNextPlayerCamera != null ? mNextPlayerCamera : CurrentPlayerCamera);
        }
    }

    /// <summary>
    /// Returns true only when the camera was deactivated at once; it returns false when the request
    /// was ignored, queued, or left to finish after a transition out. Cameras that are neither
    /// active nor waiting to activate are ignored.
    /// </summary>
    public bool TryDeactivateCamera(GameCamera cameraToDeactivate, TransitionCamera transitionCamera = null)
    {
        if (cameraToDeactivate != null)
        {
            if ((IsCameraActive(cameraToDeactivate) || IsCameraInPendingTransitions(cameraToDeactivate)))
            {
                if (mCurrentTransitionCamera != null)
                {
                    mPendingTransitions.Add(new Transition(transitionCamera, cameraToDeactivate, false));
                    return false;
                }
                else if (mCurrentGameCamera == cameraToDeactivate)
                {
                    if (!IsCameraBeingTransitionedTo(cameraToDeactivate))
                    {
                        // Fallback order: first the situational camera below the top one (e.g.
                        // with [A, B] and B on screen the view returns to A), then the incoming
                        // player camera, then the current player camera.
                        if (ActiveSituationalCameras.Count >= 2)
                        {
                            StartTransitionOut(ActiveSituationalCameras[ActiveSituationalCameras.Count - 2], transitionCamera);
                        }
                        else if (mNextPlayerCamera != null)
                        {
                            StartTransitionOut(mNextPlayerCamera, transitionCamera);
                        }
                        else
                        {
                            StartTransitionOut(CurrentPlayerCamera, transitionCamera);
                        }
                    }
                    else
                    {
                        mPendingTransitions.Add(new Transition(transitionCamera, cameraToDeactivate, false));
                        return false;
                    }
                }
                else
                {
                    // A camera that is not on screen is removed immediately, along with any queued
                    // requests for it.
                    DeactivateCamera(cameraToDeactivate);
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Deactivates without a transition; player cameras stay registered and CurrentPlayerCamera is
    /// not changed. Queued activations and deactivations that target the camera are dropped.
    /// </summary>
    public void DeactivateCamera(GameCamera camera)
    {
        camera.DeactiveCamera();
        if (!IsPlayerCamera(camera))
        {
            ActiveSituationalCameras.Remove(camera);
        }
        mPendingTransitions.RemoveAll(transition => transition.TargetCam == camera);
    }

    /// <summary>
    /// Clearing the running transition leaves mCurrentGameCamera unchanged, so the next LateUpdate
    /// snaps back to that camera's pose.
    /// </summary>
    public void DeactivateTransitionCamera(TransitionCamera camera)
    {
        if (mCurrentTransitionCamera == camera)
        {
            mCurrentTransitionCamera = null;
        }
        mPendingTransitions.RemoveAll(transition => transition.TransitionCam == camera);
    }

    private void StartTransitionIn(GameCamera targetCamera, TransitionCamera transitionCamera = null)
    {
        transitionCamera = transitionCamera != null ? transitionCamera : targetCamera.DefaultTransitionIn;
        mCurrentTransitionCamera = transitionCamera != null ? transitionCamera : DefaultTransitionIn;
        // Starts from mCurrentGameCamera, which is null before the first camera is shown; the
        // current camera is replaced only when LateUpdate sees the transition finish.
        mCurrentTransitionCamera.StartTransition(mCurrentGameCamera, targetCamera);
        transform.SetPositionAndRotation(mCurrentTransitionCamera.CameraPosition, mCurrentTransitionCamera.CameraRotation);
    }

    /// <summary>
    /// Needs mCurrentGameCamera to be set, because its DefaultTransitionOut is read when no
    /// transition camera is passed.
    /// </summary>
    private void StartTransitionOut(GameCamera targetCamera, TransitionCamera transitionCamera = null)
    {
        transitionCamera = transitionCamera != null ? transitionCamera : mCurrentGameCamera.DefaultTransitionOut;
        mCurrentTransitionCamera = transitionCamera != null ? transitionCamera : DefaultTransitionOut;

        bool transitioningToPlayerInInterpolate = mCurrentTransitionCamera && mCurrentTransitionCamera.GetType() == typeof(TransitionCameraInterpolate)
                                                                          && targetCamera == CurrentPlayerCamera;
        if (transitioningToPlayerInInterpolate || targetCamera == mNextPlayerCamera) //if we're interpolating, we need to activate the target camera to move the camera and keep the correct camera active
        {
            targetCamera.ActivateCamera();
        }

        mCurrentTransitionCamera.StartTransition(mCurrentGameCamera, targetCamera);
        transform.SetPositionAndRotation(mCurrentTransitionCamera.CameraPosition, mCurrentTransitionCamera.CameraRotation);
        // Queues deactivation of the camera being left; after the transition ends that camera is
        // no longer current, so TryDeactivateCamera removes it at once.
        mPendingTransitions.Add(new Transition(null, mCurrentGameCamera, false));
    }

    public Vector3 GetCurrentPosition()
    {
        return transform.position;
    }

    public GameCamera GetCurrentCamera()
    {
        return mCurrentGameCamera;
    }

    public bool IsTransitioning()
    {
        return mCurrentTransitionCamera != null;
    }

    /// <summary>
    /// A player camera counts as active only when it is CurrentPlayerCamera and no situational
    /// camera is active; otherwise membership in ActiveSituationalCameras decides.
    /// </summary>
    public bool IsCameraActive(GameCamera camera)
    {
        if (ActiveSituationalCameras.Count == 0 && IsPlayerCamera(camera) && CurrentPlayerCamera == camera)
        {
            return true;
        }
        return ActiveSituationalCameras.Find(x => x == camera) != null;
    }

    /// <summary>
    /// Reports whether the type was requested and not yet released, not whether that camera is on
    /// screen.
    /// </summary>
    public bool IsPlayerCameraActive(PlayerCameraTypes playercameraType)
    {
        return mRequestedPlayerCameras.Exists(x => x == playercameraType);
    }

    public bool IsCameraBeingTransitionedTo(GameCamera camera)
    {
        return mCurrentTransitionCamera != null && mCurrentTransitionCamera.TargetCamera == camera;
    }

    /// <summary>
    /// Only queued activations count, and the current camera never counts as pending.
    /// </summary>
    public bool IsCameraInPendingTransitions(GameCamera camera)
    {
        if (mCurrentGameCamera == camera)
        {
            return false;
        }

        for (int i = 0; i < mPendingTransitions.Count; i++)
        {
            Transition transition = mPendingTransitions[i];
            if (transition.TransitioningIn)
            {
                if (camera == mPendingTransitions[i].TargetCam)
                {
                    return true;
                }
            }
        }
        return false;
    }

    public bool IsCameraPendingDeactivation(GameCamera camera)
    {
        for (int i = 0; i < mPendingTransitions.Count; i++)
        {
            Transition transition = mPendingTransitions[i];
            if (!transition.TransitioningIn)
            {
                if (camera == mPendingTransitions[i].TargetCam)
                {
                    return true;
                }
            }
        }
        return false;
    }


    /// <summary>
    /// Linear search over the registered player cameras.
    /// </summary>
    public bool IsPlayerCamera(GameCamera camera)
    {
        return mPlayerCameras.ContainsValue(camera);
    }

    public GameCamera GetPlayerCamera(PlayerCameraTypes playerCameraType)
    {
        // Returns null for a type that has no entry in PlayerCameras.
        if(mPlayerCameras.ContainsKey(playerCameraType))
        {
            return mPlayerCameras[playerCameraType];
        }
        return null;
    }

    /// <summary>
    /// Pushes the type onto the request stack even if it is already there; with nothing situational
    /// on screen it takes the normal activate-and-transition path.
    /// </summary>
    public void ActivatePlayerCamera(PlayerCameraTypes playerCameraType, TransitionCamera transitionCamera = null)
    {
        mRequestedPlayerCameras.Add(playerCameraType);
        if (ActiveSituationalCameras.Count == 0)
        {
            ActivateCamera(GetPlayerCamera(playerCameraType), transitionCamera);
        }
        else
        {
            // With no player camera yet, the normal path is used even behind a situational camera.
            if (CurrentPlayerCamera == null)
            {
                ActivateCamera(GetPlayerCamera(playerCameraType), transitionCamera);
                return;
            }
            GameCamera targetCamera = GetPlayerCamera(playerCameraType);
            // Otherwise the player camera is swapped silently behind the situational camera,
            // without deactivating the previous one; if a transition towards the current player
            // camera is running, the swap is queued instead.
            if (!IsCameraBeingTransitionedTo(CurrentPlayerCamera))
            {
                targetCamera.ActivateCamera();
                CurrentPlayerCamera = targetCamera;
                return;
            }
            mPendingTransitions.Add(new Transition(targetCamera.DefaultTransitionIn, targetCamera));
        }
    }

    public void DeactivatePlayerCamera(PlayerCameraTypes playerCameraToDeactivate, TransitionCamera transitionCamera = null)
    {
        // This is the top type before removal; only releasing the top type changes the camera.
        PlayerCameraTypes? currentPlayerCameraType = null;
        if (mRequestedPlayerCameras.Count > 0)
        {
            currentPlayerCameraType = mRequestedPlayerCameras[mRequestedPlayerCameras.Count - 1];
        }
        // Removes the most recent request of this type, e.g. [Default, Aim, Aim] becomes [Default,
        // Aim].
        for (int i = mRequestedPlayerCameras.Count - 1; i >= 0; i--)
        {
            if (mRequestedPlayerCameras[i] == playerCameraToDeactivate)
            {
                mRequestedPlayerCameras.RemoveAt(i);
                break;
            }
        }
        // The stack never stays empty, because Default is added as the fallback.
        if (mRequestedPlayerCameras.Count == 0)
        {
            mRequestedPlayerCameras.Add(PlayerCameraTypes.Default);
        }

        if (currentPlayerCameraType == playerCameraToDeactivate && currentPlayerCameraType != null)
        {
            GameCamera targetPlayerCamera = GetPlayerCamera(mRequestedPlayerCameras[mRequestedPlayerCameras.Count - 1]);
            // With the player camera on screen, the new top is reached through TryDeactivateCamera
            // and StartTransitionOut, and LateUpdate promotes it when the transition ends; behind
            // a situational camera the swap happens at once.
            if (ActiveSituationalCameras.Count == 0)
            {
                mNextPlayerCamera = targetPlayerCamera;
                TryDeactivateCamera(CurrentPlayerCamera);
                return;
            }
            mPlayerCameras[playerCameraToDeactivate].DeactiveCamera();
            CurrentPlayerCamera = targetPlayerCamera;
        }
    }

    public void SwitchToPlayerCamera(PlayerCameraTypes playerCameraType)
    {
        if (mRequestedPlayerCameras.Count > 0)
        {
            // Remove drops the first entry with the top type, which is the top entry unless that
            // type also appears lower in the stack.
            PlayerCameraTypes oldCameraType = mRequestedPlayerCameras[mRequestedPlayerCameras.Count - 1];
            GameCamera oldCamera = GetPlayerCamera(oldCameraType);
            oldCamera.DeactiveCamera();
            mRequestedPlayerCameras.Remove(oldCameraType);
            // Clearing CurrentPlayerCamera makes ActivatePlayerCamera go through ActivateCamera in
            // either of its branches.
            CurrentPlayerCamera = null;
        }

        ActivatePlayerCamera(playerCameraType);
    }

    /// <summary>
    /// Reads the live component values, so the DoF component must exist.
    /// </summary>
    public DepthOfFieldParams GetCurrentDOFParams()
    {
        DepthOfFieldParams dofParams = new DepthOfFieldParams();
        CopyDoFParams(ref dofParams);

        return dofParams;
    }

    public DepthOfFieldParams GetDefaultDOFParams()
    {
        return mDefaultDoF;
    }

    /// <summary>
    /// With setAsDefault the params are stored even when no DoF component exists; the component
    /// itself is updated only when present.
    /// </summary>
    public void SetDepthOfField(DepthOfFieldParams dofParams, bool setAsDefault = false)
    {
        if (setAsDefault)
        {
            mDefaultDoF = dofParams;
        }
        if (mDoFComponent)
        {
            mDoFComponent.visualizeFocus = dofParams.Visualize;
            mDoFComponent.focalLength = dofParams.FocalDistance;
            mDoFComponent.focalSize = dofParams.FocalSize;
            mDoFComponent.focalTransform = dofParams.FocusOnTransform;
            mDoFComponent.aperture = dofParams.Aperture;
            mDoFComponent.blurSampleCount = dofParams.BlurSampleCount;
            mDoFComponent.maxBlurSize = dofParams.MaxBlurSize;
            mDoFComponent.highResolution = dofParams.HighResolution;
            mDoFComponent.nearBlur = dofParams.NearBlur;
            mDoFComponent.foregroundOverlap = dofParams.ForegroundOverlap;
        }
    }

    public void ResetDepthOfField()
    {
        SetDepthOfField(mDefaultDoF);
    }

    private void CopyDoFParams(ref DepthOfFieldParams dofParams)
    {
        dofParams.Visualize = mDoFComponent.visualizeFocus;
        dofParams.FocalDistance = mDoFComponent.focalLength;
        dofParams.FocalSize = mDoFComponent.focalSize;
        dofParams.FocusOnTransform = mDoFComponent.focalTransform;
        dofParams.Aperture = mDoFComponent.aperture;
        dofParams.BlurSampleCount = mDoFComponent.blurSampleCount;
        dofParams.MaxBlurSize = mDoFComponent.maxBlurSize;
        dofParams.HighResolution = mDoFComponent.highResolution;
        dofParams.NearBlur = mDoFComponent.nearBlur;
        dofParams.ForegroundOverlap = mDoFComponent.foregroundOverlap;
    }

    /// <summary>
    /// Snaps straight to the Default player camera with no transition, dropping queued requests and
    /// every situational camera; it expects a current game camera to be set.
    /// </summary>
    public void ResetAllCameras()
    {
        mPendingTransitions.Clear();
        mCurrentTransitionCamera = null;
        mNextPlayerCamera = null;
        GameCamera defaultCamera = Instance.GetPlayerCamera(PlayerCameraTypes.Default);
        if (mCurrentGameCamera != defaultCamera)
        {
            mCurrentGameCamera.DeactiveCamera();
        }
        mCurrentGameCamera = defaultCamera;
        CurrentPlayerCamera = mCurrentGameCamera;
        // Keeps only Default entries in the request stack, so the stack ends up empty if it held
        // none.
        mRequestedPlayerCameras.RemoveAll(x => x != PlayerCameraTypes.Default);
        // i-- followed by i++ keeps i at 0, so entry 0 is deactivated on each pass until
        // DeactivateCamera has emptied the list.
        for (int i = 0; i < ActiveSituationalCameras.Count; i--, i++)
        {
            DeactivateCamera(ActiveSituationalCameras[i]);
        }
        defaultCamera.ActivateCamera();
        SetCurrentCameraPositionAndRotationImmediatly();
    }

    public void SetCullingMaskOverride(int cullingMaskOverride)
    {
        if (!mIsCullingMaskOverridden)
        {
            mIsCullingMaskOverridden = true;
            mOriginalCullingMask = Camera.cullingMask;
        }
        Camera.cullingMask = cullingMaskOverride;
    }

    /// <summary>
    /// Does nothing when no override is active.
    /// </summary>
    public void ClearCullingMaskOverride()
    {
        if (mIsCullingMaskOverridden)
        {
            Camera.cullingMask = mOriginalCullingMask;
            mIsCullingMaskOverridden = false;
            mOriginalCullingMask = 0;
        }
    }

    /// <summary>
    /// Queued request: TransitioningIn true activates TargetCam and false deactivates it; a null
    /// TransitionCam lets the default transition be chosen when the request runs.
    /// </summary>
    public struct Transition
    {
        public TransitionCamera TransitionCam;
        public GameCamera TargetCam;
        public bool TransitioningIn;
        public Transition(TransitionCamera transitionCam, GameCamera targetCam, bool transitioningIn = true)
        {
            TransitionCam = transitionCam;
            TargetCam = targetCam;
            TransitioningIn = transitioningIn;
        }
    }

    [Serializable]
    public class DevOnly
    {
        public GameCamera NextCamera;
    }


    /// <summary>
    /// Inspector entry that is copied into mPlayerCameras in Awake.
    /// </summary>
    [Serializable]
    public struct PlayerCameraPair
    {
        public PlayerCameraTypes Type;
        public GameCamera Camera;
    }

    private void LogCurrentCameras()
    {
       
    }

    /// <summary>
    /// Starts only the newest request. Example: [in A, out B, in C] deactivates B at once, drops A
    /// and starts C.
    /// </summary>
    private void ResolvePendingTransitions()
    {
        int pendingTransitions = mPendingTransitions.Count;
        Transition lastTransition = mPendingTransitions[pendingTransitions - 1];
        if (pendingTransitions == 1)
        {
            mPendingTransitions.Clear();
            StartPendingTransition(lastTransition);
        }
        else if (lastTransition.TransitioningIn || mCurrentGameCamera == lastTransition.TargetCam)
        {
            for (int i = 0; i < pendingTransitions-1; i++)
            {
                Transition transition = mPendingTransitions[i];
                if (!transition.TransitioningIn)
                {
                    if (lastTransition.TargetCam != mPendingTransitions[i].TargetCam)
                    {
                        DeactivateCamera(mPendingTransitions[i].TargetCam);
                    }
                }
            }
            mPendingTransitions.Clear();
            StartPendingTransition(lastTransition);
        }
        else
        {
            // When the newest request deactivates a camera that is not on screen, every entry for
            // that camera is removed, including this one, and the other entries wait for a later
            // pass.
            mPendingTransitions.RemoveAll(x => lastTransition.TargetCam == x.TargetCam);
            StartPendingTransition(lastTransition);
        }
    }

    /// <summary>
    /// Called only while no transition plays, so neither branch queues the request again.
    /// </summary>
    private void StartPendingTransition(Transition transition)
    {
        if(transition.TransitioningIn)
        {
            ActivateCamera(transition.TargetCam, transition.TransitionCam);
        }
        else
        {
            TryDeactivateCamera(transition.TargetCam, transition.TransitionCam);
        }
    }

    /// <summary>
    /// Does nothing when no shake manager is present.
    /// </summary>
    public void TriggerCameraShake(ECameraShakePreset preset, bool useUnscaledTime = false)
    {
        if(mCameraShake)
        {
            mCameraShake.StartCameraShake(preset, useUnscaledTime);
        }
    }

    public void TriggerCameraShake(CameraShakeManager.CameraShakeParams shakeParams)
    {
        if (mCameraShake)
        {
            mCameraShake.StartCameraShake(shakeParams);
        }
    }

    /// <summary>
    /// Use when quickly snapping back to the next game camera. Useful for realtime spline cameras that get a position before the camera activates
    /// </summary>
    public void SetCurrentCameraPositionAndRotationImmediatly()
    {
        // Called every LateUpdate when no transition runs, so the transform follows the current
        // game camera; it does nothing before a current camera is set.
        if (mCurrentGameCamera)
        {
            this.transform.SetPositionAndRotation(mCurrentGameCamera.CameraPosition, mCurrentGameCamera.CameraRotation);
        }
    }

    private void UpdateCameraShake()
    {
        if(mCameraShake != null && mCameraShake.IsActive())
        {
            Vector3 newPos = Vector3.zero;
            // The returned position includes the vertical offset for the current shake time, and
            // the call also advances the shake clock.
            mCameraShake.UpdateCamShake(transform, Vector3.zero, out newPos);

            transform.position = newPos;
        }
    }
}
