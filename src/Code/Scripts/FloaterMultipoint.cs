/*
 * Makes a Rigidbody float on a water level taken from its starting height. Each physics step
 * pushes up at every buoyancy point that is less than floatHeight above that level, with more
 * force the lower the point sits. The push is damped by vertical velocity. Needs a Rigidbody on
 * the same object.
 */
using UnityEngine;

public class FloaterMultipoint : MonoBehaviour
{
    private Rigidbody mRigidbody;

    /// <summary>
    /// Set once in Start from the object's own y, so the water surface is wherever the object
    /// starts.
    /// </summary>
    private float waterLevel;

    public float floatHeight = 1f;

    public float bounceDamp = 0.05f;

    public float upliftforce = 1.5f;

    [Header("Leave empty if you only want it to use the transform as a single point of force")]
    public Transform[] bPoints = new Transform[1];

    /// <summary>
    /// Reciprocal stored to avoid a division per point each step. A floatHeight of 0 makes it
    /// infinite.
    /// </summary>
    private float oneOverFloatHeight = 1f;

    private void Awake()
    {
        mRigidbody = GetComponent<Rigidbody>();
    }

    private void Start()
    {
        // Guarantees at least one point, and falls back to the object's own transform when the
        // first slot is empty.
        if (bPoints.Length == 0)
        {
            bPoints = new Transform[1];
        }
        if (bPoints[0] == null)
        {
            bPoints[0] = base.transform;
        }
        oneOverFloatHeight = 1f / floatHeight;
        waterLevel = base.transform.position.y;
    }

    private void OnEnable()
    {
        if (!Singleton<PauseController>.instance.IsPaused)
        {
            mRigidbody.useGravity = true;
        }
    }

    /// <summary>
    /// Turning off gravity and zeroing vertical velocity makes the body hang in place while
    /// disabled, since FixedUpdate no longer applies buoyancy.
    /// </summary>
    private void OnDisable()
    {
        if (!Singleton<PauseController>.instance.IsPaused)
        {
            mRigidbody.useGravity = false;
            Vector3 velocity = mRigidbody.velocity;
            velocity.y = 0f;
            mRigidbody.velocity = velocity;
        }
    }

    private void FixedUpdate()
    {
        float num = 1f / (float)bPoints.Length;
        for (int i = 0; i < bPoints.Length; i++)
        {
            Vector3 position = bPoints[i].position;
            // Depth factor is 1/n at the water level and 0 at floatHeight above it. Example: with
            // 2 points and floatHeight 1, a point at waterLevel+0.5 gives (1-0.5)*0.5 = 0.25.
            float num2 = (1f - (position.y - waterLevel) * oneOverFloatHeight) * num;
            if (num2 > 0f)
            {
                // Opposes gravity, scaled by upliftforce. Inside FixedUpdate, Time.deltaTime is
                // the fixed step. Example: with gravity 9.81, upliftforce 1.5 and factor 0.25, a
                // body at rest gets about 3.68 upward.
                Vector3 force = (-Physics.gravity) * upliftforce * (num2 - mRigidbody.velocity.y * (bounceDamp * num * Time.deltaTime));
                mRigidbody.AddForceAtPosition(force, position);
            }
        }
    }
}
