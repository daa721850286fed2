/*
 * A pooled UI speech bubble that follows a world anchor on screen, points its tail at a mouth
 * anchor and drives open and close animations. Open and Close are coroutines that set the
 * Animator's Open bool and wait until the opening and closing state-exit behaviours call SetOpen
 * or SetClosed. Each frame, a bubble whose parent has a valid layout sits at the parent's
 * stackPos; any other bubble re-projects its own anchors. Setting text applies any override font
 * and counts visible characters, so Close can fade over the whole text. Remove releases the choice
 * items, detaches the bubble from its actor and conversation, and returns it to the pool.
 */
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;

public class SpeechBubbleController : MonoBehaviour
{
    public TextMeshProUGUI textMesh;
    public Image confirmButton;
    public RectTransform choicePosLeft;
    [FormerlySerializedAs("choicePos")]
    public RectTransform choicePosRight;
    public RectTransform stackPos;
    public RectTransform mainBubble;
    public RectTransform overrideRectTransform;
    public UISkinnedMesh uiSkinnedMesh;
    public bool thoughtBubble;
    public Vector2 margin = new Vector2(40, 40);
    [HideInInspector] public Transform sceneAnchor;
    [HideInInspector] public Transform mouthAnchor;
    [HideInInspector] public SpeechBubbleController parentBubble;
    [HideInInspector] public ActorSetup.Info actorInfo;
    [HideInInspector] public ConversationManager.Conversation parentConversation;
    [HideInInspector] public ActorController actorController;
    private RectTransform m_rectTransform;
    private Camera m_mainCamera;
    private Canvas m_canvas;
    private RectTransform m_canvasTransform;
    private Animator m_animator;
    private PoolableGameObject m_poolableGameObject;
    private Image m_mainImage;
    private int m_mode;
    private int m_width;
    /// <summary>
    /// m_fadeStart and m_fadeSize are combined into textMesh.fadeStart on every change;
    /// m_fadeLength is the visible character count from CountCharacters.
    /// </summary>
    private int m_fadeStart;
    private int m_fadeLength;
    private int m_fadeSize;
    private bool m_layoutValid;
    private bool m_enableStack;
    private bool m_keepVisible;
    /// <summary>
    /// Progress of the open/close handshake; the Open and Close coroutines wait on it while the
    /// state-exit behaviours advance it.
    /// </summary>
    private State m_state;
    private TMP_FontAsset m_oldFont;
    private TMP_FontAsset m_currentFont;
    private Material m_oldMaterial;
    private Material m_currentMaterial;
    /// <summary>
    /// Animator parameter hashes, filled in Awake and -1 until then.
    /// </summary>
    private int m_openHash = -1;
    private int m_modeHash = -1;

    public int width
    {
        get { return m_width; }

        set
        {
            m_width = value;
            textMesh.wrapWidth = m_width;
        }
    }

    /// <summary>
    /// The text mesh fade begins fadeSize characters before fadeStart: with fadeStart 10 and
    /// fadeSize 4, textMesh.fadeStart becomes 6.
    /// </summary>
    public int fadeSize
    {
        get { return m_fadeSize; }

        set
        {
            m_fadeSize = value;
            textMesh.fadeSize = m_fadeSize;
            textMesh.fadeStart = m_fadeStart - m_fadeSize;
        }
    }

    public int fadeStart
    {
        get { return m_fadeStart; }

        set
        {
            m_fadeStart = value;
            textMesh.fadeStart = m_fadeStart - m_fadeSize;
        }
    }

    /// <summary>
    /// Character count plus fadeSize, so fading up to this value ends exactly at the end of the
    /// text: 12 characters with fadeSize 4 gives 16, and fadeStart 16 sets textMesh.fadeStart to
    /// 12.
    /// </summary>
    public int fadeLength
    {
        get { return m_fadeLength + m_fadeSize; }
    }

    public string text
    {
        // The font is only changed when TextManager's override font differs from the last one
        // applied. An override uses the material copied in Awake with the override's atlas texture
        // swapped in. A null override restores the original font and material.
        set
        {
            TMP_FontAsset overrideFont = TextManager.instance.overrideFont;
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

            // Counting runs before SetText so that fadeLength matches the new text.
            CountCharacters(value);
            textMesh.SetText(value);
        }
    }

    public bool buttonEnabled
    {
        get
        {
            return confirmButton != null && confirmButton.enabled;
        }

        set
        {
            if (confirmButton != null)
            {
                confirmButton.enabled = value;
            }
        }
    }

    public int mode
    {
        get { return m_mode; }

        set
        {
            m_mode = value;
            m_animator.SetInteger(m_modeHash, m_mode);
        }
    }

    /// <summary>
    /// True once UpdatePosition has placed the bubble and the state is not Off; a child bubble only
    /// follows this bubble's stackPos while this is true.
    /// </summary>
    public bool layoutValid
    {
        get { return m_layoutValid && m_state != State.Off; }
    }

    public RectTransform rectTransform
    {
        get { return m_rectTransform; }
    }
    
    public bool enableStack
    {
        get { return m_enableStack; }

        set
        {
            m_enableStack = value;
        }
    }

    public bool keepVisible
    {
        get { return m_keepVisible; }

        set
        {
            m_keepVisible = value;
        }
    }

    void Awake()
    {
        m_rectTransform = GetComponent<RectTransform>();
        m_animator = GetComponent<Animator>();
        m_poolableGameObject = GetComponent<PoolableGameObject>();
        m_mainImage = mainBubble == null ? null : mainBubble.GetComponent<Image>();
        this.m_oldFont = this.textMesh.font;
        this.m_oldMaterial = this.textMesh.fontMaterial;
        this.m_openHash = Animator.StringToHash("Open");
        this.m_modeHash = Animator.StringToHash("Mode");
        // Private copy of the font material, so swapping its texture leaves the shared asset
        // alone; OnDestroy frees it.
        this.m_currentMaterial = new Material(this.m_oldMaterial);
    }

    void OnDestroy()
    {
        Destroy(this.m_currentMaterial);
    }

    void Start()
    {
        Init();
    }

    /// <summary>
    /// Only references that are still null get looked up, so later calls keep the earlier ones. It
    /// also resets the fade and the Open bool, then snaps the bubble to its anchors at once.
    /// </summary>
    public void Init()
    {
        if (m_mainCamera == null)
        {
            m_mainCamera = DestroyableMonoBehaviourSingleton<CameraManager>.exists ? CameraManager.Instance.Camera : Camera.main;
        }

        if (m_canvas == null)
        {
            m_canvas = GetComponentInParent<Canvas>();
        }

        if (m_canvasTransform == null && m_canvas != null)
        {
            m_canvasTransform = m_canvas.GetComponent<RectTransform>();
        }

        fadeStart = 0;
        m_animator.SetBool(m_openHash, false);

        // Speech bubbles take the actor's tint; thought bubbles keep their own colour.
        if (m_mainImage != null && actorInfo != null && !thoughtBubble)
        {
            m_mainImage.color = actorInfo.bubbleTint;
        }

        if (sceneAnchor != null)
        {
            UpdatePosition(sceneAnchor);
        }

        if (mouthAnchor != null)
        {
            UpdateTail(mouthAnchor);
        }
    }

    void Update()
    {
        // A stacked bubble follows its parent's stackPos and skips its own anchor tracking and
        // tail update.
        if (parentBubble != null && parentBubble.layoutValid)
        {
            m_rectTransform.position = parentBubble.stackPos.position;
        }
        else
        {
            if (sceneAnchor != null)
            {
                UpdatePosition(sceneAnchor);
            }

            if (mouthAnchor != null)
            {
                UpdateTail(mouthAnchor);
            }
        }
    }

    /// <summary>
    /// Activates the object, sets the Open bool one frame later, then waits until SetOpen, called
    /// from SpeechBubbleOpeningStateExit, moves the state on.
    /// </summary>
    public IEnumerator Open()
    {
        m_state = State.Opening;
        gameObject.SetActive(true);
        yield return null;
        m_animator.SetBool(m_openHash, true);

        while (m_state == State.Opening)
        {
            yield return null;
        }
    }

    public IEnumerator Close()
    {
        // Setting fadeStart to fadeLength fades the whole text; the coroutine then waits for
        // SetClosed from SpeechBubbleClosingStateExit.
        fadeStart = fadeLength;
        buttonEnabled = false;
        m_state = State.Closing;
        m_animator.SetBool(m_openHash, false);

        while (m_state == State.Closing)
        {
            yield return null;
        }
    }

    /// <summary>
    /// Choice items are removed from the last child to the first, which keeps the indexes valid if
    /// a removal detaches its child. parentConversation is used without a null check, so it must be
    /// set.
    /// </summary>
    public void Remove()
    {
        for (int i = choicePosRight.childCount - 1; i >= 0; i--)
        {
            ChoiceItemController choiceItemController = choicePosRight.GetChild(i).GetComponent<ChoiceItemController>();
            if (choiceItemController != null)
            {
                choiceItemController.Remove();
            }
        }

        for (int i = choicePosLeft.childCount - 1; i >= 0; i--)
        {
            ChoiceItemController choiceItemController = choicePosLeft.GetChild(i).GetComponent<ChoiceItemController>();
            if (choiceItemController != null)
            {
                choiceItemController.Remove();
            }
        }
        
        if (actorController)
        {
            actorController.RemoveBubble(this);
        }

        parentConversation.RemoveBubble(this);
        m_poolableGameObject.ReturnToPool();
    }

    /// <summary>
    /// Only advances from Opening, so a late exit callback cannot overwrite a state set by a newer
    /// Close.
    /// </summary>
    public void SetOpen()
    {
        if (m_state == State.Opening)
        {
            m_state = State.Open;
        }
    }

    /// <summary>
    /// Only advances from Closing, so a late exit callback cannot overwrite a state set by a newer
    /// Open.
    /// </summary>
    public void SetClosed()
    {
        if (m_state == State.Closing)
        {
            m_state = State.Closed;
        }
    }

    /// <summary>
    /// Places the bubble over the anchor's screen projection, converted through the canvas's
    /// world-to-local matrix. It then shifts the bubble so that mainBubble's rect stays inside the
    /// canvas minus margin.
    /// </summary>
    private void UpdatePosition(Transform transform)
    {
        if (overrideRectTransform != null)
        {
            m_rectTransform.position = overrideRectTransform.position;
        }
        else
        {
            Vector3 screenPos = m_mainCamera.WorldToScreenPoint(transform.position);
            // Half the canvas size, reduced by margin below: a 1920x1080 canvas with margin 40
            // allows edges from -920 to 920 and from -500 to 500.
            Vector2 rectBounds = m_canvasTransform.sizeDelta * 0.5f;

            // HACK: If target position is behind the camera then move it offscreen.
            if (screenPos.z < 0)
            {
                screenPos.x = Screen.width / 2;
                screenPos.y = Screen.height / 2;
            }

            Vector2 canvasPos;
            canvasPos = m_canvasTransform.transform.worldToLocalMatrix.MultiplyPoint(screenPos);

            rectBounds -= margin;

            Rect mainRect = mainBubble.rect;

            Vector2 mainTopLeft = canvasPos + new Vector2(mainRect.xMin, mainRect.yMin);
            // Example: canvasPos.x of -800 and mainRect.xMin of -200 put the min edge at -1000,
            // past -920, so x moves by 80 to -720.
            if (mainTopLeft.x < -rectBounds.x)
            {
                canvasPos.x += -mainTopLeft.x - rectBounds.x;
            }

            if (mainTopLeft.y < -rectBounds.y)
            {
                canvasPos.y += -mainTopLeft.y - rectBounds.y;
            }

            // Max edges are checked after the min shift, so for a rect larger than the bounds the
            // max side wins.
            Vector2 mainBottomRight = canvasPos + new Vector2(mainRect.xMax, mainRect.yMax);
            if (mainBottomRight.x > rectBounds.x)
            {
                canvasPos.x -= mainBottomRight.x - rectBounds.x;
            }

            if (mainBottomRight.y > rectBounds.y)
            {
                canvasPos.y -= mainBottomRight.y - rectBounds.y;
            }

            m_rectTransform.localPosition = canvasPos;
        }

        // This is set even when the override transform is used, so stacked children can follow
        // from then on.
        m_layoutValid = true;
    }

    /// <summary>
    /// The tail shows only when the mouth's projection lies below the mesh's local origin (negative
    /// y). Otherwise, or when the mouth is behind the camera, the tail is hidden. The mesh is
    /// marked dirty in every case so it rebuilds.
    /// </summary>
    private void UpdateTail(Transform transform)
    {
        if (uiSkinnedMesh != null)
        {
            Vector3 screenPos = m_mainCamera.WorldToScreenPoint(transform.position);

            // HACK: If target position is behind the camera then hide the tail.
            if (screenPos.z < 0)
            {
                uiSkinnedMesh.m_enableTail = false;
            }
            else
            {
                Vector3 tailTarget = uiSkinnedMesh.transform.worldToLocalMatrix.MultiplyPoint(screenPos);
                if (tailTarget.y < 0)
                {
                    uiSkinnedMesh.m_enableTail = true;
                    uiSkinnedMesh.m_tailTarget = tailTarget;
                }
                else
                {
                    uiSkinnedMesh.m_enableTail = false;
                }
            }

            uiSkinnedMesh.SetVerticesDirty();
        }
    }

    /// <summary>
    /// Counts the characters the player sees. Line breaks are skipped, tags from '&lt;' to '&gt;'
    /// are skipped, and a tag starting with sprite counts as one. "Hi &lt;b&gt;you&lt;/b&gt;\n"
    /// gives 6; "&lt;sprite=0&gt;!" gives 2. An unclosed '&lt;' skips the rest of the string.
    /// </summary>
    void CountCharacters(string text)
    {
        int characters = 0;
        int length = text.Length;
        for (int i = 0; i < length; i++)
        {
            if (text[i] == '<')
            {
                // The check i + 7 <= length guarantees that the six characters after '<' exist for
                // Substring.
                if (i + 7 <= length && text.Substring(i + 1, 6).ToLowerInvariant() == "sprite")
                {
                    characters++;
                }

                int start = i + 1;
                int j = start;
                while (j < length && text[j] != '>')
                {
                    j++;
                }

                // i lands on '>', and the loop's i++ steps past it.
                i = j;
            }
            else if (text[i] != '\r' && text[i] != '\n')
            {
                characters++;
            }
        }

        m_fadeLength = characters;
    }

    /// <summary>
    /// A bubble with negative local x uses choicePosRight; any other position uses choicePosLeft.
    /// </summary>
    public RectTransform GetChoicePos()
    {
        return (rectTransform.localPosition.x < 0)
            ? choicePosRight
            : choicePosLeft;
    }

    enum State : int
    {
        Off,
        Opening,
        Open,
        Fade,
        Closing,
        Closed,
    }
}
