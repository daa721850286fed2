/*
 * Payload naming the GameObject destroyed by an attack and the Attacker credited; the default
 * constructor leaves both null.
 */
using UnityEngine;

public class ObjectDestroyedByAttackEvent : EventParams
{
    public GameObject   mGameObject;
    public Attacker     mAttacker;

    public ObjectDestroyedByAttackEvent() { }
    public ObjectDestroyedByAttackEvent(GameObject gameObject, Attacker attacker)
    {
        mGameObject = gameObject;
        mAttacker = attacker;
    }
}
