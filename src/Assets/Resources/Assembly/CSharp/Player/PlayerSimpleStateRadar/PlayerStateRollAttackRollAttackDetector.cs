/*
 * Stretches the roll attack's detector box forward along local z in proportion to horizontal
 * speed, so it reaches ahead of the attack box itself. Setup stores the motion object and fetches
 * both BoxColliders, then sizes the detector at once. FixedUpdate resizes it on each physics step.
 * The detector copies the attack box's size and center and adds the extension only on z. At zero
 * speed the two boxes match exactly.
 */
using UnityEngine;

[System.Serializable]
public class PlayerStateRollAttackRollAttackDetector
{
    [Header("Roll Attack Detector")]
    public DevBool          IsDrawingEnabled;
    public AttackDetector   RollAttackDetector;
    public Attack           RollAttack;

    /// <summary>
    /// Multiplier on speed: the detector reaches as far ahead as the player travels in this much
    /// time at the current speed.
    /// </summary>
    public float    AttackDetectorColliderScaleDuration = 0.15f;

    private BoxCollider mRollAttackDetectorCollider;
    private BoxCollider mRollAttackCollider;

    [System.NonSerialized]
    private PlayerMotion    mPlayerMotion;
    
    /// <summary>
    /// Must run before FixedUpdate or IsDetectingAnyColliderVulnerableToAttack, since both
    /// colliders are looked up here.
    /// </summary>
    public void Setup(PlayerMotion playerMotion)
    {
        mPlayerMotion = playerMotion;
        
        {
            GameObject  rolLAttackDetectorGo    = RollAttackDetector.gameObject;
            
            mRollAttackDetectorCollider         = rolLAttackDetectorGo.GetComponentWithAssert<BoxCollider>();
        }
        
        {
            GameObject  rollAttackGo            = RollAttack.gameObject;
            
            mRollAttackCollider                 = rollAttackGo.GetComponentWithAssert<BoxCollider>();
        }
        
        // Sizes the detector now so it is correct before the first FixedUpdate.
        SetColliderExtensionSizeFromSpeed();
    }
    
    public void FixedUpdate()
    {
        SetColliderExtensionSizeFromSpeed();
    }
    
    public bool IsDetectingAnyColliderVulnerableToAttack()
    {
        return RollAttackDetector.IsDetectingAnyColliderVulnerableToAttack();
    }
    
    private void SetColliderExtensionSizeFromSpeed()
    {
        float   flattenedSpeedXZ    = mPlayerMotion.GetCurrentFlattenedSpeedXZ();
        // For example, a speed of 10 with the default 0.15 gives an extension of 1.5.
        float   extension           = flattenedSpeedXZ * AttackDetectorColliderScaleDuration;
        
        SetColliderExtensionSize(extension);
    }

    private void SetColliderExtensionSize(float extension)
    {
        mRollAttackDetectorCollider.size    = new Vector3(mRollAttackCollider.size.x,
                                                          mRollAttackCollider.size.y,
                                                          mRollAttackCollider.size.z + extension);
        
        // Shifting the center by half the extension keeps the back face level with the attack box.
        // With an extension of 1.5, size.z grows by 1.5 and center.z moves by 0.75, so only the
        // front face moves forward.
        mRollAttackDetectorCollider.center  = new Vector3(mRollAttackCollider.center.x,
                                                          mRollAttackCollider.center.y,
                                                          mRollAttackCollider.center.z + 0.5f * extension);
    }
}
