/*
 * Sends a NavMeshAgent toward a random reachable point near a centre. Up to five random points in
 * a horizontal circle are tried, and the first one NavMesh.SamplePosition can snap to within
 * sampleDistance becomes the destination. If all five fail, the agent's destination stays as it
 * was.
 */
using UnityEngine;
using UnityEngine.AI;

public static class NavMeshUtils
{
    private static NavMeshHit mNavmeshHit;

    public static void WanderInsideCircle(NavMeshAgent navMeshAgent, Vector3 position, float radiusMin, float radiusMax, float sampleDistance, int navMeshAreas = NavMesh.AllAreas)
    {
        Vector3 originalAgentPosition = navMeshAgent.transform.position;
        originalAgentPosition.y += navMeshAgent.baseOffset;

        // Find a valid navmesh point
        Vector3 dest = originalAgentPosition;

        radiusMin = Mathf.Min(radiusMin , radiusMax);

        for (int i = 0; i < 5; ++i)
        {
            Vector3 circleCircumferencePoint = Random.insideUnitCircle;
            // insideUnitCircle returns an XY point; its y is moved into z so the sample lies on
            // the horizontal XZ plane.
            circleCircumferencePoint.Set(circleCircumferencePoint.x, 0, circleCircumferencePoint.y);
            dest = circleCircumferencePoint * (radiusMax - radiusMin) + circleCircumferencePoint * radiusMin + position;

            if (NavMesh.SamplePosition(dest, out mNavmeshHit, sampleDistance, navMeshAreas))
            {
                navMeshAgent.SetDestination(mNavmeshHit.position);
                break;
            }
        }
    }
}
