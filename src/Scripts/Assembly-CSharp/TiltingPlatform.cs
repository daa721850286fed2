/*
 * Drives a hinged platform that wobbles on its own while nothing stands on it and hangs freely
 * under load. Trigger senders report colliders entering and leaving, and each non-trigger collider
 * with a rigidbody becomes a user. The first user turns the hinge spring and this component off,
 * and removing the last user turns them back on. While on, FixedUpdate flips the spring target
 * each time the hinge reaches WobbleDegrees on the current side. Users are also removed when their
 * object is disabled, through an OnDisableNotifier subscription, and on reset.
 */
using System.Collections.Generic;

using UnityEngine;

public class TiltingPlatform : MonoBehaviour, IResettable,
    ITriggerEventReceiver<TiltingPlatformTriggerEventSender, TiltingPlatform> {
    /// <summary>
    /// Hinge angle in degrees at which the wobble reverses; the spring itself aims at twice this
    /// angle.
    /// </summary>
    public float WobbleDegrees = 10;

    private HingeJoint mHingeJoint;

    private List<User> mUsers = new List<User>();

    private System.Action<OnDisableNotifier> mOnUserDisabled;

    private const float WobbleTargetScalar = 2.0f;

    private void Awake() {
        mHingeJoint = this.GetComponentWithAssert<HingeJoint>();
        // Cached once so the same delegate is passed to every Subscribe and Unsubscribe call.
        mOnUserDisabled = OnUserDisabled;
        ToggleSpringEnabled(true);
    }

    public void DoReset() {
        RemoveAllUsers();
        ToggleSpringEnabled(true);
    }

    public void OnTriggerEnterEvent(Collider collider, TiltingPlatformTriggerEventSender sender) {
        // Trigger colliders and colliders without an attached rigidbody never become users.
        if (collider.isTrigger || !collider.attachedRigidbody) {
            return;
        }
        AddUser(collider.attachedRigidbody);
    }

    public void OnTriggerExitEvent(Collider collider, TiltingPlatformTriggerEventSender sender) {
        if (collider.isTrigger || !collider.attachedRigidbody) {
            return;
        }

        Rigidbody rigidbody = collider.attachedRigidbody;
        int userIndex = FindUserIndex(rigidbody);
        if (userIndex < 0) {
            return;
        }
        RemoveUser(userIndex);
    }

    private void FixedUpdate() {
        if (ShouldChangeWobbleDirection()) {
            SetSpringTargetPosition(-mHingeJoint.spring.targetPosition);
        }
    }

    private bool ShouldChangeWobbleDirection() {
        JointSpring spring = mHingeJoint.spring;
        // With the default of 10, a target of +20 flips to -20 once the angle reaches 10, and
        // flips back once it reaches -10, so the platform swings between about -10 and +10
        // degrees.
        if (spring.targetPosition >= 0 && mHingeJoint.angle >= WobbleDegrees) {
            return true;
        }
        if (mHingeJoint.spring.targetPosition < 0 && mHingeJoint.angle <= -WobbleDegrees) {
            return true;
        }
        return false;
    }

    private void SetSpringTargetPosition(float targetPosition) {
        JointSpring spring = mHingeJoint.spring;
        spring.targetPosition = targetPosition;
        mHingeJoint.spring = spring;
    }

    private void ToggleSpringEnabled(bool enable) {
        mHingeJoint.useSpring = enable;
        // Also gates FixedUpdate, so the flip check runs only while the spring is on.
        enabled = enable;

        float targetWobbleDegrees = WobbleDegrees * WobbleTargetScalar;
        // Aims the spring at the side opposite the current angle. At -3 degrees with the default
        // setting, the target becomes +20.
        SetSpringTargetPosition(
            (mHingeJoint.angle < 0) ? targetWobbleDegrees : -targetWobbleDegrees);
    }

    private void AddUser(Rigidbody rigidbody) {
        OnDisableNotifier rigidbodyOnDisable = rigidbody.GetComponentWithAssert<OnDisableNotifier>();
        rigidbodyOnDisable.Subscribe(mOnUserDisabled);
        // One entry is added per entering collider, so a rigidbody with two colliders is added
        // twice and needs two exits before it is gone.
        mUsers.Add(new User() {
            Rigidbody = rigidbody,
            OnDisableNotifier = rigidbodyOnDisable
        });
        ToggleSpringEnabled(false);
    }

    private void RemoveUser(int index) {
        mUsers[index].OnDisableNotifier.Unsubscribe(mOnUserDisabled);
        mUsers.RemoveAt(index);
        if (mUsers.Count == 0) {
            ToggleSpringEnabled(true);
        }
    }

    private void RemoveAllUsers() {
        // Walks backwards so RemoveAt never shifts an index still to be visited. Removing the last
        // user turns the spring back on.
        for (int i = mUsers.Count - 1; i >= 0; --i) {
            RemoveUser(i);
        }
    }

    private int FindUserIndex(OnDisableNotifier onDisableNotifier) {
        for (int i = 0; i < mUsers.Count; ++i) {
            if(mUsers[i].OnDisableNotifier == onDisableNotifier) {
                return i;
            }
        }
        return -1;
    }

    private int FindUserIndex(Rigidbody rigidbody) {
        for (int i = 0; i < mUsers.Count; ++i) {
            if (mUsers[i].Rigidbody == rigidbody) {
                return i;
            }
        }
        return -1;
    }


    private void OnUserDisabled(OnDisableNotifier onDisableNotifier) {
        int userIndex = FindUserIndex(onDisableNotifier);
        if (userIndex < 0) {
            // A notifier that has no matching user is still unsubscribed, so it stops calling
            // back.
            onDisableNotifier.Unsubscribe(mOnUserDisabled);
            return;
        }
        RemoveUser(userIndex);
    }

    private struct User {
        public Rigidbody Rigidbody;
        public OnDisableNotifier OnDisableNotifier;
    }
}
