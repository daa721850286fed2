/*
 * Gives every Conveyor under this group a shared belt material and a shared roller material, and
 * drives their animation from the speed in ConveyorSpeedChangedEvent. Awake copies the two base
 * materials from CommonSettings, assigns the copies to each conveyor, collects the conveyors' LCD
 * renderers and subscribes to the event. Each speed change is stored in mSpeed and applied by
 * UpdateVisuals. UpdateVisuals sets one shader vector on each shared copy and swaps the LCD
 * material by the sign of the speed.
 */
using UnityEngine;

[DisallowMultipleComponent]
[RequireComponent(typeof(ConveyorGroup))]
public class ConveyorGroupVisuals : MonoBehaviour
{
    /// <summary>
    /// Shader property IDs are computed once and shared by all instances.
    /// </summary>
    private static readonly int RollerRotateSpeedPropertyID = Shader.PropertyToID("_RotationCenterSpeed");

    private static readonly int BeltScrollSpeedPropertyID = Shader.PropertyToID("_ScrollSpeed");

    public ObjectEventDispatcher ObjectEventDispatcher;

    public ConveyorSettings CommonSettings;

    private Material mBeltScrollingMaterial;

    private Material mRollerRotatingMaterial;

    /// <summary>
    /// Stays 0 until the first speed event arrives, so an early UpdateVisuals shows the stop LCD
    /// and no motion.
    /// </summary>
    private float mSpeed;

    /// <summary>
    /// Filled only in Awake, so conveyors added to the group later are not included.
    /// </summary>
    private System.Collections.Generic.List<MeshRenderer> mLCDMeshRenderers = new System.Collections.Generic.List<MeshRenderer>();

    private void Awake()
    {
        if (!(bool)ObjectEventDispatcher)
        {
            ObjectEventDispatcher = this.GetComponentWithAssert<ObjectEventDispatcher>();
        }
        // new Material copies the asset. Every conveyor in this group shares the copy, so one
        // SetVector animates them all without changing the CommonSettings asset or other groups.
        mBeltScrollingMaterial = new Material(CommonSettings.BeltScrollingMaterial);
        mRollerRotatingMaterial = new Material(CommonSettings.RollerRotatingMaterial);
        // The true argument also includes inactive conveyors, so children that are disabled at
        // Awake still get the shared materials.
        Conveyor[] componentsInChildren = GetComponentsInChildren<Conveyor>(true);
        foreach (Conveyor conveyor in componentsInChildren)
        {
            if ((bool)conveyor.LCDMeshRenderer)
            {
                mLCDMeshRenderers.Add(conveyor.LCDMeshRenderer);
            }
            conveyor.SetSharedBeltMaterial(mBeltScrollingMaterial);
            conveyor.SetSharedRollerMaterial(mRollerRotatingMaterial);
        }
        ObjectEventDispatcher.Subscribe<ConveyorSpeedChangedEvent>(OnConveyorSpeedChangedEvent);
    }

    private void OnEnable()
    {
        // Skipped while the PauseController is paused, as during DeactivatedOnStartTracker's
        // activate/deactivate pass.
        if (Singleton<PauseController>.instance.IsPaused)
        {
            return;
        }
        UpdateVisuals();
    }

    private void OnDestroy()
    {
        ObjectEventDispatcher.Unsubscribe<ConveyorSpeedChangedEvent>(OnConveyorSpeedChangedEvent);
    }

    public void OnConveyorSpeedChangedEvent(ConveyorSpeedChangedEvent eventParams)
    {
        mSpeed = eventParams.NewSpeed;
        // While inactive, the speed is only stored; OnEnable applies it once the object becomes
        // active again.
        if (base.gameObject.activeInHierarchy)
        {
            UpdateVisuals();
        }
    }

    public void UpdateVisuals()
    {
        SetRollerSpeed(mSpeed);
        SetBeltSpeed(mSpeed);
        for (int i = 0; i < mLCDMeshRenderers.Count; i++)
        {
            MeshRenderer meshRenderer = mLCDMeshRenderers[i];
            // Example: a speed of -1 selects the backward material, 0 selects stop, and 0.5
            // selects forward.
            if (mSpeed < 0f)
            {
                meshRenderer.sharedMaterial = CommonSettings.ConveyorLCDBackwardMaterial;
            }
            else if (mSpeed == 0f)
            {
                meshRenderer.sharedMaterial = CommonSettings.ConveyorLCDStopMaterial;
            }
            else
            {
                meshRenderer.sharedMaterial = CommonSettings.ConveyorLCDForwardMaterial;
            }
        }
    }

    private void SetRollerSpeed(float speed)
    {
        // Scaled speed is in degrees and converted to radians. Example: speed 2 with a scalar of
        // 90 gives 180°, which becomes about 3.1416 in the w component.
        float value = speed * CommonSettings.SpeedToRollerSpeedScalar * ((float)System.Math.PI / 180f);
        mRollerRotatingMaterial.SetVector(RollerRotateSpeedPropertyID, new Vector4(0f, 0f, 0f, value));
    }

    private void SetBeltSpeed(float speed)
    {
        float value = speed * CommonSettings.SpeedToUVScrollScalar;
        // Only the y (V) component carries the scroll rate; x, z and w are zero.
        mBeltScrollingMaterial.SetVector(BeltScrollSpeedPropertyID, new Vector4(0f, value, 0f, 0f));
    }
}
