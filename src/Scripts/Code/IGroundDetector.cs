using UnityEngine;

public interface IGroundDetector
{
    Vector3 GetGroundNormal();
}
