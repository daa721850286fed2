/*
 * Models a drawing request with an expiry time: each subclass constructor stores its shape data
 * and sets dieTime to Time.time plus the duration, and IsTimedOut reports when game time reaches
 * that point. Draw is the per-item hook that subclasses override; the sphere and capsule items
 * forward it to the matching DevDraw helpers.
 */
using UnityEngine;


public class DevDrawTimedItem
{
    protected float dieTime;

    public bool IsTimedOut()
    {
        // Uses <=, so a duration of 0 is already timed out in the frame the item was made; an item
        // made at 10.0 with a duration of 2.5 times out once Time.time reaches 12.5.
        return dieTime <= Time.time;
    }

    public virtual void Draw()
    {
    }
}

public class DevDrawTimedItemSphere : DevDrawTimedItem
{
    private Vector3 position;
    private float radius;
    private Color color;

    public DevDrawTimedItemSphere(float duration, Vector3 position, float radius, Color color)
    {
        dieTime = Time.time + duration;
        this.position = position;
        this.radius = radius;
        this.color = color;
    }

    public override void Draw()
    {
        // SphereForDebug is Conditional on DEVDRAW_ENABLED, so this call is kept only where that
        // symbol is defined.
        DevDraw.SphereForDebug(position, radius, color);
    }
}

public class DevDrawTimedItemLine : DevDrawTimedItem
{
    private Vector3 positionFrom;
    private Vector3 positionTo;
    private Color color;

    public DevDrawTimedItemLine(float duration, Vector3 from, Vector3 to, Color color)
    {
        dieTime = Time.time + duration;
        this.positionFrom = from;
        this.positionTo = to;
        this.color = color;
    }

    public override void Draw()
    {
    }
}

public class DevDrawTimedItemArrowToEndpoint : DevDrawTimedItem
{
    private Vector3 positionFrom;
    private Vector3 positionTo;
    private Color color;
    private float arrowHeadLength;
    private float arrowHeadAngle;

    public DevDrawTimedItemArrowToEndpoint(float duration, Vector3 from, Vector3 to, Color color, float arrowHeadLength = 0.25f, float arrowHeadAngle = 0.2f)
    {
        dieTime = Time.time + duration;
        this.positionFrom = from;
        this.positionTo = to;
        this.color = color;
        this.arrowHeadLength = arrowHeadLength;
        this.arrowHeadAngle = arrowHeadAngle;
    }

    public override void Draw()
    {
    }
}

public class DevDrawTimedItemCapsuleIgnoringRotation : DevDrawTimedItem
{
    private Vector3 capsuleP1;
    private Vector3 capsuleP2;
    private float capsuleRadius;
    private Color color;

    public DevDrawTimedItemCapsuleIgnoringRotation(float duration, CapsuleCollider capsule, Color color)
    {
        // The out values are Vector3 and float, so the item keeps the endpoints and radius as they
        // were returned at construction; later changes to the collider do not reach them.
        MoveMath.CapsuleColliderExtract(capsule, out capsuleP1, out capsuleP2, out capsuleRadius);
        dieTime = Time.time + duration;
        this.color = color;
    }

    public override void Draw()
    {
        DevDraw.CapsuleIgnoringRotation(capsuleP1, capsuleP2, capsuleRadius, color);
    }
}
