/*
 * Reports whether a collider with otherTag is inside this object's box trigger. Trigger enter and
 * exit normally drive the flag. When a scene starts loading or the player teleports, the flag is
 * instead replaced by a direct box overlap on layerName, which ignores tags and trigger colliders.
 */
using UnityEngine;

public class PlayerArea : MonoBehaviour
{
    /// <summary>
    /// One slot is enough because only whether anything overlaps matters. The buffer is shared by
    /// all instances.
    /// </summary>
    private static Collider[] s_results = new Collider[1];
    public bool isInside { get { return m_inside; } }

    public string otherTag = "Player";
    public string layerName = "Player";

    private bool m_inside = false;

    private BoxCollider m_boxColldier;
    private int         m_layerMask;

    private void Awake()
    {
        m_boxColldier = GetComponent<BoxCollider>();
        EventDispatcher<SceneLoaderBeginLoadingEvent>.Subscribe(OnSceneLoaderBeginLoading);
        EventDispatcher<PlayerTeleportedEvent>.Subscribe(OnPlayerTeleported);
        m_layerMask = 1 << LayerMask.NameToLayer(layerName);
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.tag.Equals(this.otherTag))
        {
            m_inside = true;
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.tag.Equals(this.otherTag))
        {
            m_inside = false;
        }
    }

    private void ValidatePlayerCollider()
    {
        // Builds the query box in world space: the centre comes from TransformPoint, and the half
        // extents are the size times the lossy scale, halved. A size of (2,2,2) at scale (1,3,1)
        // gives half extents (1,3,1).
        int numResults = Physics.OverlapBoxNonAlloc(m_boxColldier.transform.TransformPoint(m_boxColldier.center), Vector3.Scale(m_boxColldier.size, m_boxColldier.transform.lossyScale) * 0.5f, s_results, m_boxColldier.transform.rotation, m_layerMask, QueryTriggerInteraction.Ignore);
        m_inside = numResults > 0;
    }

    private void OnSceneLoaderBeginLoading(SceneLoaderBeginLoadingEvent ev)
    {
        ValidatePlayerCollider();
    }

    private void OnPlayerTeleported(PlayerTeleportedEvent ev)
    {
        ValidatePlayerCollider();
    }

    private void OnDestroy()
    {
        EventDispatcher<SceneLoaderBeginLoadingEvent>.Unsubscribe(OnSceneLoaderBeginLoading);
        EventDispatcher<PlayerTeleportedEvent>.Unsubscribe(OnPlayerTeleported);
    }
}
