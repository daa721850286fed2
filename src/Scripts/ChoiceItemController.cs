/*
 * Drives one pooled choice entry of a conversation. Clicking it reports its index to the
 * conversation through SelectItem, and nested choices parented under nextChoicePos return to the
 * pool with it. Setting text applies the TextManager override font when one is set.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class ChoiceItemController : MonoBehaviour
{
    public RectTransform nextChoicePos;
    public TextMeshProUGUI textMesh;

    public Button button;

    int mIndex;
    ConversationManager.Conversation mConversation;

    PoolableGameObject m_poolableGameObject;
    
    public int index
    {
        get { return mIndex; }
        set { mIndex = value; }
    }

    public ConversationManager.Conversation conversation
    {
        get { return mConversation; }
        set { mConversation = value; }
    }

    public string text
    {
        set
        {
            TMP_FontAsset overrideFont = MonoBehaviourSingleton<TextManager>.instance.overrideFont;

            // Font and material are swapped only when the override changes. The override's atlas
            // texture goes into a private material copy, and clearing the override restores the
            // original font and material captured in Awake.
            if (overrideFont != m_currentFont)
            {
                m_currentFont = overrideFont;

                if (m_currentFont != null)
                {
                    textMesh.font = m_currentFont;
                    m_currentMaterial.mainTexture = overrideFont.material.mainTexture;
                    textMesh.fontMaterial = m_currentMaterial;
                }
                else
                {
                    textMesh.font = m_oldFont;
                    textMesh.fontMaterial = m_oldMaterial;
                }
            }

            textMesh.SetText(value);
        }
    }

    public void Awake()
    {
        m_oldFont = textMesh.font;
        m_oldMaterial = textMesh.fontMaterial;
        m_poolableGameObject = GetComponent<PoolableGameObject>();
        m_currentMaterial = new Material(m_oldMaterial);
    }

    /// <summary>
    /// The material copy made in Awake belongs to this item, so it is destroyed along with it.
    /// </summary>
    private void OnDestroy()
    {
        Destroy(m_currentMaterial);
    }

    public void OnClick()
    {
        mConversation.SelectItem(mIndex);
    }

    public void Remove()
    {
        // Children are visited last to first and return to the pool before this item detaches
        // itself.
        for (int i = nextChoicePos.childCount - 1; i >= 0; i--)
        {
            ChoiceItemController child = nextChoicePos.GetChild(i).GetComponent<ChoiceItemController>();
            if (child != null)
                child.Remove();
        }

        m_poolableGameObject.transform.SetParent(null);
        m_poolableGameObject.ReturnToPool();
    }
      
    #region Override Font
    TMP_FontAsset m_oldFont;
    TMP_FontAsset m_currentFont;

    Material m_oldMaterial;
    Material m_currentMaterial;
    #endregion
}
