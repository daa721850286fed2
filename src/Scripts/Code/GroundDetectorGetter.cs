/*
 * Looks up the object's IGroundDetector once in Awake and exposes it read-only.
 */
using UnityEngine;

public class GroundDetectorGetter : MonoBehaviour
{
    public IGroundDetector GroundDetector { get; private set; }

    private void Awake()
    {
        GroundDetector = this.GetComponentWithAssert<IGroundDetector>();
    }
}
