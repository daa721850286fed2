/*
 * A ScriptableObject asset holding one quill explosion's tuning: prefab, count, collection delay,
 * impulse range and vertical scale, spread angle, and staggered firing.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "QuillExplosionParams.asset", menuName = "Rewards/Quill Explosion Params")]
public class QuillExplosionParams : ScriptableObject
{
    public GameObject QuillPrefab;
    public int QuillsToSpawn = 15;
    public float EnableCollectionDelay = 0.5f;
    
    [Header("Explosion Params")]
    public float ImpulseMax = 10;
    public float ImpulseMin = 5;
    public float ImpulseYMultiplier = 1.5f;
    public float DistibutionAngle = 80f;
    
    /// <summary>
    /// Zero fires everything in per-frame batches; any other value is the seconds between staggered
    /// groups.
    /// </summary>
    public float StaggeredFireInterval;
    public int StaggeredAmountPerFire = 1;
}
