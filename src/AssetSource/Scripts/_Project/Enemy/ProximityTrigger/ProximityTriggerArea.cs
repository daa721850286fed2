/*
 * Lets a trigger area deactivate once the player is outside its collider and farther than a
 * distance from its centre. That distance is the larger of 20 units and the half-diagonal of the
 * box's scaled XY size plus half a unit.
 */
using UnityEngine;

public class ProximityTriggerArea : TriggerArea
{
    private float mDeactivationDistance = 20f;

    protected override void Awake()
    {
        base.Awake();
        var boxCollider = GetComponent<BoxCollider>();
        float deactivationDistance = CalculateDeactivationDistance(boxCollider);

        if (deactivationDistance > mDeactivationDistance)
            mDeactivationDistance = deactivationDistance;
    }

    public override bool ShouldDeactivate()
    {
        if (PlayerIsInTriggerCollider)
            return false;

        PlayerLogic player = PlayerManager.instance.GetPlayer();
        // Squared values are compared, so no square root is needed each check.
        return transform.position.SquareDistance(player.transform.position) > mDeactivationDistance*mDeactivationDistance;
    }

    private static float CalculateDeactivationDistance(BoxCollider boxCollider)
    {
        var scale = boxCollider.transform.localScale;
        var size = boxCollider.size;

        // Only the X and Y extents count, with the local scale. A 10 by 6 box at scale 1 gives the
        // square root of 25 + 9, about 5.83, plus 0.5; that is 6.33, below 20, so 20 is kept.
        float sqrSize = Mathf.Pow(size.x * 0.5f * scale.x, 2) + Mathf.Pow(boxCollider.size.y * 0.5f * scale.y, 2);
        
        return Mathf.Sqrt(sqrSize) + 0.5f;
    }
}
