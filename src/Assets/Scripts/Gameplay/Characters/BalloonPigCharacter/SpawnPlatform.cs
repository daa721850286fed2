/*
 * Builds a chain of platforms from sibling objects under one parent transform: each platform links
 * to the sibling before it, and every one after the first starts hidden. When the player enters a
 * platform's trigger, the next platform appears and swings in a horizontal arc around the position
 * its predecessor had in Awake. It keeps the radius and height offset it had then. Leaving the
 * trigger freezes that swing. The count of platforms from this one to the end of the chain picks
 * which single dot is shown.
 */
using UnityEngine;

public class SpawnPlatform : MonoBehaviour
{
    /// <summary>
    /// Set by the next sibling's Awake rather than by serialization, so it stays null on the last
    /// platform.
    /// </summary>
    [System.NonSerialized]
    [HideInInspector]
    public SpawnPlatform child = null;

    /// <summary>
    /// Level markers; SetLevel shows at most one of them.
    /// </summary>
    public Transform[] dots = new Transform[6];

    private SpawnPlatform parent = null;

    private bool animatePlatform = false;
    /// <summary>
    /// Horizontal radius and vertical offset from the predecessor, measured once in Awake and held
    /// fixed while swinging.
    /// </summary>
    private float spawnDistance;
    private float spawnHeight;

    private int siblingIndex;
    private int siblingCount;

    /// <summary>
    /// Pivot of the swing, sampled once in Awake, so later movement of the predecessor does not
    /// move it.
    /// </summary>
    private Vector3 parentPosition;

    /// <summary>
    /// Limits in degrees in the XZ plane, measured from +X toward +Z as Atan2(z, x) gives them.
    /// </summary>
    public float startAngle = -60.0f;
    public float endAngle = 30.0f;
    /// <summary>
    /// Added to the angle in radians per second, before conversion to degrees.
    /// </summary>
    public float speed = 1.0f;

    /// <summary>
    /// +1 sweeps toward endAngle and -1 toward startAngle; Update flips it on overshoot.
    /// </summary>
    private float direction = 1.0f;

    void Awake()
    {
        siblingCount = this.transform.parent.childCount;
        siblingIndex = this.transform.GetSiblingIndex();

        // Level counts this platform and those after it: with 4 siblings, index 0 gives 4 and the
        // last gives 1, clamped to 1..6.
        SetLevel(Mathf.Clamp(siblingCount - siblingIndex, 1, 6));

        // The first sibling has no predecessor, so it gets no pivot and is never told to swing.
        if(siblingIndex > 0)
        {
            // Only the immediately preceding sibling is used; without a SpawnPlatform on it, the
            // link and offsets stay unset.
            parent = this.transform.parent.GetChild(siblingIndex-1).gameObject.GetComponent<SpawnPlatform>();

            if(parent != null)
            {
                parent.child = this;

                parentPosition = parent.transform.position;

                Vector3 offSet = this.transform.position - parentPosition;
                spawnHeight = offSet.y;
                offSet.y = 0;
                spawnDistance = offSet.magnitude;
            }
        }
    }

	void Start()
	{
        if(siblingIndex > 0)
        {
            this.gameObject.SetActive(false);
        }
	}
	
	void Update()
	{
        if (animatePlatform)
        {
            // The angle is read back from the current position rather than stored. Atan2 gives
            // radians, the step is added in radians, and the sum is then converted to degrees.
            Vector3 offSet = this.transform.position - parentPosition;
            offSet.y = 0;

            float angle = Mathf.Atan2(offSet.z, offSet.x);
            angle += direction * speed * Time.deltaTime;
            angle *= Mathf.Rad2Deg;

            //keep angle within half a turn of the middle of the swing

            angle = (startAngle + endAngle) * 0.5f + Mathf.DeltaAngle((startAngle + endAngle) * 0.5f, angle);

            //wrap angles

            if (direction > 0.0f && angle > endAngle)
            {
                // Reflect the overshoot inside the limit: with endAngle 30 and a computed 32, the
                // angle becomes 28 and the sweep reverses.
                direction = -1.0f;
                angle = 2.0f * endAngle - angle;
            }
            else if (direction < 0.0f && angle < startAngle)
            {
                direction = 1.0f;
                // Same reflection at the low end: with startAngle -60 and a computed -63, the
                // angle becomes -57.
                angle = 2.0f * startAngle - angle;
            }

            angle *= Mathf.Deg2Rad;

            // The position is rebuilt on the circle of radius spawnDistance at the stored height,
            // so radius and height cannot drift.
            this.transform.position = parentPosition + new Vector3(Mathf.Cos(angle) * spawnDistance, spawnHeight, Mathf.Sin(angle) * spawnDistance);
        }
	}

    /// <summary>
    /// Shows only the dot at index l-1; an l outside 1..dots.Length hides them all.
    /// </summary>
    public void SetLevel(int l)
    {
        for(int i=0; i<dots.Length; i++)
        {
            dots[i].gameObject.SetActive(i == l-1);
        }
    }

    /// <summary>
    /// Starts this swing, then walks down the chain. Every later platform is also marked to animate
    /// and then hidden, so only the one just shown stays visible.
    /// </summary>
    public void ParentActivated()
    {
        animatePlatform = true;

        if(child)
        {
            child.ParentActivated();
            child.gameObject.SetActive(false);
        }
    }

    public void ParentDeactivated()
    {
        animatePlatform = false;
    }

    /// <summary>
    /// The player entering shows the next platform and starts its swing, hiding everything beyond
    /// it.
    /// </summary>
    void OnTriggerEnter(Collider other)
    {
        if(other.CompareTag("Player"))
        {
            if(child)
            {
                child.gameObject.SetActive(true);
                child.ParentActivated();
            }
        }
    }

    /// <summary>
    /// Leaving only freezes the next platform; it stays visible where it stopped.
    /// </summary>
    void OnTriggerExit(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            if (child)
            {
                child.ParentDeactivated();
            }
        }
    }

    /// <summary>
    /// Recomputes sibling index and offsets from the current hierarchy instead of Awake's fields.
    /// It draws a green cube at startAngle, a red cube at endAngle and a blue arc between them.
    /// </summary>
    void OnDrawGizmos()
    {
        int siblingIndex = this.transform.GetSiblingIndex();

        if(siblingIndex > 0)
        {
            Transform parent = this.transform.parent.GetChild(siblingIndex - 1);

            if (parent)
            {
                Vector3 offSet = this.transform.position - parent.position;
                float height = offSet.y;
                offSet.y = 0;
                float distance = offSet.magnitude;

                Gizmos.color = Color.green;
                Gizmos.DrawWireCube(parent.position + new Vector3(Mathf.Cos(startAngle * Mathf.Deg2Rad) * distance, height, Mathf.Sin(startAngle * Mathf.Deg2Rad) * distance), Vector3.one);

                Gizmos.color = Color.red;
                Gizmos.DrawWireCube(parent.position + new Vector3(Mathf.Cos(endAngle * Mathf.Deg2Rad) * distance, height, Mathf.Sin(endAngle * Mathf.Deg2Rad) * distance), Vector3.one);

                //Draw angle

                Vector3 start = parent.position + new Vector3(Mathf.Cos(startAngle * Mathf.Deg2Rad) * distance, height, Mathf.Sin(startAngle * Mathf.Deg2Rad) * distance);
                // One segment per started 10 degrees: -60 to 30 gives 90 / 10 = 9. If endAngle is
                // not above startAngle, steps is zero or less and no arc is drawn.
                int steps = Mathf.CeilToInt((endAngle - startAngle) / 10.0f);

                Gizmos.color = Color.blue;

                for (int i = 1; i <= steps; i++)
                {
                    float angle = (startAngle + (endAngle - startAngle) * i / steps) * Mathf.Deg2Rad;
                    Vector3 end = parent.position + new Vector3(Mathf.Cos(angle) * distance, height, Mathf.Sin(angle) * distance);

                    Gizmos.DrawLine(start, end);
                    start = end;
                }
            }
        }
    }
}
