using UnityEngine;

public interface IBeeTransitionTarget
{
	Vector3 GetPosition();
}
