/*
 * Base receiver for forwarded root motion; the default ignores it and subclasses override it.
 */
using UnityEngine;

public class OnAnimatorMoveReceiver : MonoBehaviour
{
    public virtual void ReceiveOnAnimatorMove( Vector3 rootMotionPosition, Quaternion rootMotionRotation ) { }
}
