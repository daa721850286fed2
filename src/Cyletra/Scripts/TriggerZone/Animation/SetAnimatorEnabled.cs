/*
 * Turns each assigned Animator in a serialized list on or off in one call. Null entries and a null
 * list are skipped.
 */
using UnityEngine;

public class SetAnimatorEnabled : MonoBehaviour
{
    /// <summary>
    /// Starts with one empty slot for the inspector to fill.
    /// </summary>
    [SerializeField] private Animator[] m_targetAnimators = new Animator[1];

    /// <summary>
    /// Enable Animator components
    /// </summary>
    public void EnableAnimators()
    {
        // A missing list does nothing rather than throwing.
        if (m_targetAnimators != null)
        {
            for (int i = 0; i < m_targetAnimators.Length; i++)
            {
                if (m_targetAnimators[i] != null)
                {
                     m_targetAnimators[i].enabled = true;
                }
            }
        }
    }

    /// <summary>
    /// Disable Animator components
    /// </summary>
    public void DisableAnimators()
    {
        if (m_targetAnimators != null)
        {
            for (int i = 0; i < m_targetAnimators.Length; i++)
            {
                if (m_targetAnimators[i] != null)
                {
                     m_targetAnimators[i].enabled = false;
                }
            }
        }
    }
}
