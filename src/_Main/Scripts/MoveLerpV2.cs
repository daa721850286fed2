using UnityEngine;

/// <summary>
/// How fast a value changes towards its target, for a given time step: a set change per second, slowed by
/// an ease when close to the target.
/// </summary>
[CreateAssetMenu(fileName = "MoveLerpV2", menuName = "Player/MoveLerpV2")]
public class MoveLerpV2 : ScriptableObject
{
    [Tooltip("Most change per second towards the target")]
    public float MaxChangePerSecond = 2f;

    [Tooltip("Distance to the target below which the change slows down (0: no slow down)")]
    public float EaseDistance = 0f;

    public float Towards(float current, float target, float deltaTime)
    {
        float distance = Mathf.Abs(target - current);
        float rate = MaxChangePerSecond;
        if (EaseDistance > 0f && distance < EaseDistance)
        {
            rate *= Mathf.Max(distance / EaseDistance, 0.05f);
        }

        return Mathf.MoveTowards(current, target, Mathf.Max(rate, 0f) * deltaTime);
    }
}
