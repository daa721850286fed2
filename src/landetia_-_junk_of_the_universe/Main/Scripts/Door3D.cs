/*
 * 3D door whose GetEntryPoint picks where player 0 should start entering, on the line from
 * BackPoint to FrontPoint.
 */
using UnityEngine;

public class Door3D : Door
{
    public Collider KeyTrigger;
    public const float GoStraightInThreshold = 0.8f;

    public Vector3 GetEntryPoint()
    {
        Vector3 playerPoint = DestroyableMonoBehaviourSingleton<PlayerManager>.instance.GetPlayer(0).transform.position;
        // The player's height is flattened to BackPoint's, so only the horizontal offset counts.
        playerPoint.Set(playerPoint.x, this.BackPoint.position.y, playerPoint.z);
        Vector3 line = this.FrontPoint.position - this.BackPoint.position;
        Vector3 vectorAtoPlayer = playerPoint - this.BackPoint.position;
        float angle = Vector3.Dot(vectorAtoPlayer.normalized, line.normalized);
        // A cosine above 0.8 (within about 37 degrees of the door axis) returns BackPoint;
        // otherwise the player's offset is projected onto the axis. With an axis 4 long along z
        // and the player at (3,0,2) from BackPoint, the cosine is about 0.55 and the result is
        // BackPoint plus (0,0,2). Projections past the end of the axis clamp to FrontPoint.
        if (angle > .8f)
        {
            return this.BackPoint.position;
        }
        else
        {
            float distAP = Vector3.Dot(vectorAtoPlayer, line) / line.magnitude;
            Vector3 result = this.BackPoint.position + line.normalized * distAP;
            if (distAP > line.magnitude)
            {
                result = this.FrontPoint.position;
            }
            return result;
        }
    }
}
