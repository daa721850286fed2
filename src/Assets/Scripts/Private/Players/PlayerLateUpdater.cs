/*
 * Calls PlayerLogic.FixedUpdateEnd on the same object once per physics step.
 */
using UnityEngine;

public class PlayerLateUpdater : MonoBehaviour
{
    private PlayerLogic mPlayerLogic;

    private void Awake()
    {
        mPlayerLogic = this.GetComponentWithAssert<PlayerLogic>();
    }

    private void FixedUpdate()
    {
        mPlayerLogic.FixedUpdateEnd();
    }
}
