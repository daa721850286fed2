/*
 * Spawns a pooled effect at this object's position whenever a HealthAlteredEvent arrives from the
 * nearest ObjectEventDispatcher up the hierarchy. FXOnDecrease is spawned when health drops and
 * FXOnIncrease when it rises. A missing prefab just skips that direction. Subscription lasts from
 * Awake to OnDestroy, so disabling the component does not unsubscribe it.
 */
using UnityEngine;

public class FXOnHealthEvent : MonoBehaviour
{
    public GameObject FXOnIncrease = null;
    public GameObject FXOnDecrease = null;

    private ObjectEventDispatcher mObjectEventDispatcher;

    private void Awake()
    {
        mObjectEventDispatcher = this.GetComponentInParentWithAssert<ObjectEventDispatcher>();
        mObjectEventDispatcher.Subscribe<HealthAlteredEvent>(OnHealthAltered);
    }

    private void OnDestroy()
    {
        mObjectEventDispatcher.Unsubscribe<HealthAlteredEvent>(OnHealthAltered);
    }

    private void OnHealthAltered(HealthAlteredEvent obj)
    {
        if (obj.NewHealth < obj.PreviousHealth && FXOnDecrease)
        {
            GameObjectPooler.instance.GetPooledGameObject(FXOnDecrease,
                                                          transform.position,
                                                          Quaternion.identity);
        }
        else if (obj.NewHealth > obj.PreviousHealth && FXOnIncrease)
        {
            GameObjectPooler.instance.GetPooledGameObject(FXOnIncrease,
                                                          transform.position,
                                                          Quaternion.identity);

        }
    }
}
