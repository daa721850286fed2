/*
 * Pushes a fixed list of transforms onto the shared ProCamera2D instance as extra camera targets
 * while the trigger is occupied, and takes them off again when it is left. Every target gets the
 * same horizontal and vertical influence, each between 0 and 1, and the same transition time.
 */
using UnityEngine;
using Com.LuisPedroFonseca.ProCamera2D;

public class ProCamera2DTriggerCameraTargets : BaseTrigger
{
    public Transform[] Targets;
    [Range(0, 1)]
    public float InfluenceH = 1;
    [Range(0, 1)]
    public float InfluenceV = 1;
    public float TransitionTime = 1;

    protected override void Awake()
    {
        base.Awake();

        var pc2DFocus = GetComponent<ProCamera2DFocusTriggerOnTarget>();
        for (int i = 0; i < Targets.Length; ++i)
        {
            if (TriggerTarget)
            {
                continue;
            }

            if (pc2DFocus)
            {
                continue;
            }
        }
    }

    protected override void EnteredTrigger()
    {
        base.EnteredTrigger();

        for (int i = 0; i < Targets.Length; ++i)
        {
            ProCamera2D.Instance.AddCameraTarget(Targets[i], InfluenceH, InfluenceV, TransitionTime);
        }
    }

    protected override void ExitedTrigger()
    {
        base.ExitedTrigger();

        for (int i = 0; i < Targets.Length; ++i)
        {
            // Removal reuses TransitionTime, so the camera eases off these targets over the same
            // time it took to ease onto them.
            ProCamera2D.Instance.RemoveCameraTarget(Targets[i], TransitionTime);
        }
    }
}
