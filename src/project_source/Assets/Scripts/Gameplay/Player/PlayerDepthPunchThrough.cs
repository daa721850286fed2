/*
 * While the player is airborne, puts the punch-through material into the first material slot of
 * every target renderer, and puts the depth-fill material back once the player is grounded.
 * Renderers are touched only when that state changes.
 */
using UnityEngine;

public class PlayerDepthPunchThrough : MonoBehaviour
{
    public Renderer[]   m_targetRenderer;
    public Material     m_depthFillMaterial;
    public Material     m_depthPunchThroughMaterial;
    public PlayerLogic  m_playerLogic;

    private bool m_punchThrough;

    private void Awake()
    {
        m_playerLogic = GetComponent<PlayerLogic>();
    }

    private void Update()
    {
        SetPunchThrough(!m_playerLogic.Ground.IsGrounded);
    }

    private void SetPunchThrough(bool enable)
    {
        if(enable != m_punchThrough)
        {
            m_punchThrough = enable;

            for (int i = 0; i < m_targetRenderer.Length; i++)
            {
                // materials returns a copy of the array, so the edited array has to be assigned
                // back.
                Material[] materials = m_targetRenderer[i].materials;
                materials[0] = !enable ? m_depthFillMaterial : m_depthPunchThroughMaterial;
                m_targetRenderer[i].materials = materials;
            }
        }
    }
}
