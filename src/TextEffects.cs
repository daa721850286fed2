/*
 * Types out a rich-text dialog string one character at a time in a legacy UI Text, fading in the
 * newest characters and splitting the text into pages that fit the parent rect. SetText runs once:
 * it tokenizes the source, converts markup back to Unity rich-text tags, adds transparent
 * placeholders for icons, and fills charMap with the string offset of each visible character. Each
 * frame in the Printing state, BuildString re-tokenizes that string and uses the Text's cached
 * layout to find the current page. It then rewrites text.text with per-character colour tags. Once
 * the page is fully shown, Update waits for a button press and then either scrolls the Text up to
 * the next page or deactivates the object.
 */
using UnityEngine;
using UnityEngine.UI;
using Rewired;
using System.Collections.Generic;
using System.Text;

public class TextEffects : MonoBehaviour
{
    /// <summary>
    /// Its cached TextGenerator layout decides where pages break, and its text is rewritten on
    /// every printing frame.
    /// </summary>
    public Text text;
    public Image head;
    /// <summary>
    /// Enabled only while a fully printed page is waiting for input.
    /// </summary>
    public Image button;
    /// <summary>
    /// Every icon uses the first entry of this list.
    /// </summary>
    public List<Sprite> sprites;

    /// <summary>
    /// Rich-text string built by SetText and tokenized again on every BuildString call.
    /// </summary>
    private string dialog;
    /// <summary>
    /// Maps each visible character's index to its character offset in the string most recently
    /// assigned to text.text. BuildString rewrites the entries as it inserts colour tags, so the
    /// offsets follow the current string.
    /// </summary>
    private List<int> charMap = new List<int>();
    /// <summary>
    /// One entry per icon token, each pointing at the transparent placeholder character that
    /// reserves the icon's space.
    /// </summary>
    private List<IconInfo> iconInfoList = new List<IconInfo>();
    /// <summary>
    /// Countdown to the next character reveal; it is decremented by frame time and refilled in 0.02
    /// s steps.
    /// </summary>
    private float updateTime;
    /// <summary>
    /// Visible-character index of the reveal front; characters past it fade out over
    /// fadeBehindCount characters.
    /// </summary>
    private int charPosition;
    /// <summary>
    /// Visible-character index of the first character on the page being printed.
    /// </summary>
    private int pageStart;
    /// <summary>
    /// Visible-character index just past the current page; it equals charMap.Count when the text
    /// ends on this page.
    /// </summary>
    private int pageEnd;
    /// <summary>
    /// World y of the Text at Start, the baseline for scroll targets.
    /// </summary>
    private float startHeight;

    /// <summary>
    /// Colour most recently written by SetColor; CloseAttrib uses it to reopen a colour tag it had
    /// to close.
    /// </summary>
    private Color32 currentColor = new Color32(0, 0, 0, 0);

    /// <summary>
    /// Links an icon's Image transform to the visible-character index of its placeholder.
    /// </summary>
    private class IconInfo
    {
        public RectTransform transform;
        public int charIndex;
    }

    // State
    private enum State
    {
        FadeIn,
        Printing,
        Waiting,
        Scrolling,
        FadeOut,
        Finished,
    }

    /// <summary>
    /// Update acts only on Printing and Scrolling; GoState changes only the button visibility and
    /// charPosition for other values.
    /// </summary>
    private State state = State.Printing;
    /// <summary>
    /// Total height of every layout line before the end of the page last built; scrolling stops
    /// once the Text has risen this far above startHeight.
    /// </summary>
    private int scrollTarget;

    /// <summary>
    /// Equal only when all four byte channels match.
    /// </summary>
    private static bool Compare(Color32 lhs, Color32 rhs)
    {
        if (lhs.r != rhs.r) return false;
        if (lhs.g != rhs.g) return false;
        if (lhs.b != rhs.b) return false;
        if (lhs.a != rhs.a) return false;
        return true;
    }
    
    /// <summary>
    /// Records the colour and opens a hex colour tag; for example (255, 0, 0, 128) writes
    /// &lt;color=#FF000080&gt;.
    /// </summary>
    private void SetColor(StringBuilder s, Color32 col)
    {
        currentColor = col;
        s.Append(string.Format("<color=#{0:X2}{1:X2}{2:X2}{3:X2}>", col.r, col.g, col.b, col.a));
    }

    /// <summary>
    /// Closes attrib while keeping tags properly nested. Each tag opened after it is closed first,
    /// attrib is closed, and those tags are then reopened and pushed back on the stack. A reopened
    /// colour tag takes currentColor. Expects attrib to be in the stack.
    /// </summary>
    private void CloseAttrib(StringBuilder s, string attrib, List<string> stack)
    {
        List<string> temp = new List<string>();
        if (stack.Count > 0)
        {
            while (stack[stack.Count - 1] != attrib)
            {
                string a = stack[stack.Count - 1];
                stack.RemoveAt(stack.Count - 1);
                temp.Add(a);
                s.Append(string.Format("</{0}>", a));
            }
        }
        stack.RemoveAt(stack.Count - 1);
        s.Append(string.Format("</{0}>", attrib));

        // temp holds the popped tags from topmost down, so they are reopened in that order.
        for (int i = 0; i < temp.Count; ++i)
        {
            string a = temp[i];
            stack.Add(a);

            if (a == "color")
            {
                SetColor(s, currentColor);
            }
            else
            {
                s.Append(string.Format("<{0}>", a));
            }
        }
    }

    /// <summary>
    /// Rewrites text.text for the current frame and returns true once the reveal front has passed
    /// the end of the page. It finds the layout line holding pageStart, counts how many lines fit
    /// in the parent's height, and converts that into pageEnd. It then re-emits every character
    /// with a colour whose alpha comes from its distance to charPosition. Characters past the page
    /// are fully transparent, so they keep their layout space but cannot be seen.
    /// </summary>
    private bool BuildString()
    {
        // Work out where the text is now.
        RectTransform parentRectTransform = text.rectTransform.parent as RectTransform;
        Vector3[] corners = new Vector3[4];
        parentRectTransform.GetWorldCorners(corners);

        // Takes the per-axis min and max of the four corners, so the box is axis-aligned even if
        // the parent is rotated.
        Vector3 bottomLeft = corners[0];
        Vector3 topRight = corners[1];
        for (int i = 1; i < corners.Length; ++i)
        {
            bottomLeft = Vector3.Min(bottomLeft, corners[i]);
            topRight = Vector3.Max(topRight, corners[i]);
        }

        Vector3 p0 = bottomLeft;
        Vector3 p1 = new Vector3(topRight.x, bottomLeft.y, bottomLeft.z);
        Vector3 p2 = topRight;
        Vector3 p3 = new Vector3(bottomLeft.x, topRight.y, bottomLeft.z);

        // World-space height of the parent rect; it limits how many lines fit on a page.
        float maxHeight = topRight.y - bottomLeft.y;

        // Rewrite the tokens
        StringBuilder rebuiltText = new StringBuilder();
        Stack<Color32> colorStack = new Stack<Color32>();
        List<string> attribStack = new List<string>();

        // Starts fully transparent, so the first character on the page always differs from it and
        // opens a colour tag.
        Color32 prevCol = new Color32(0, 0, 0, 0);
        // Opaque black is used for text outside any ColorOn token.
        Color32 printCol = new Color32(0, 0, 0, 255);

        TE.Tokenizer tokenizer = new TE.Tokenizer(dialog);
        // charMap still holds offsets for the string laid out last frame, which matches the cached
        // generator read below.
        int printStart = charMap[pageStart];

        int pageBottom = 0;
        bool scrollEnd = false;

        TextGenerator tg = text.cachedTextGenerator;
        UILineInfo[] lineInfo = text.cachedTextGenerator.GetLinesArray();
        if (lineInfo.Length > 0)
        {
            int index = 0;
            // Finds the line whose start index is at or below printStart and below the next line's
            // start; the last line matches any larger index. If no line matches, index stays 0.
            for (int i = 0; i < lineInfo.Length; ++i)
            {
                if (printStart >= lineInfo[i].startCharIdx)
                {
                    int j = i + 1;
                    if (j < lineInfo.Length)
                    {
                        if (printStart < lineInfo[j].startCharIdx)
                        {
                            index = i;
                            break;
                        }
                    }
                    else
                    {
                        index = i;
                        break;
                    }
                }
            }

            // Snaps the page start to the beginning of its line.
            printStart = lineInfo[index].startCharIdx;

            int l = index;
            int height = Mathf.RoundToInt(maxHeight);
            // The do-while always takes at least one line, even if it is taller than maxHeight.
            // Example: maxHeight 100 and 30-high lines give 100→70→40→10, so three lines fit and l
            // = index + 3.
            do
            {
                height -= lineInfo[l].height;
                ++l;
            } while (l < lineInfo.Length && height >= lineInfo[l].height);

            // pageBottom is the layout index of the first line that did not fit, or the whole
            // character count if the text ends first.
            if (l < lineInfo.Length)
            {
                pageBottom = lineInfo[l].startCharIdx;
            }
            else
            {
                pageBottom = text.cachedTextGenerator.characterCount;
            }
            // Sums the lines of all earlier pages plus this one, because the Text moves by
            // absolute offsets from startHeight.
            scrollTarget = 0;
            for (int i = 0; i < l; ++i)
            {
                scrollTarget += lineInfo[i].height;
            }
        }

        // Converts pageBottom back to a visible-character index by finding the first mapped offset
        // at or past it.
        pageEnd = charMap.Count;
        for (int i = pageStart; i < charMap.Count; ++i)
        {
            if (charMap[i] >= pageBottom)
            {
                pageEnd = i;
                break;
            }
        }

        UICharInfo[] charInfo = text.cachedTextGenerator.GetCharactersArray();
        if (printStart < charInfo.Length)
        {
            DrawCross(text.transform.position + new Vector3(charInfo[printStart].cursorPos.x, charInfo[printStart].cursorPos.y + 5.0f), 15.0f, Color.cyan);
        }

        if (pageBottom < charInfo.Length)
        {
            DrawCross(text.transform.position + new Vector3(charInfo[pageBottom].cursorPos.x, charInfo[pageBottom].cursorPos.y + 5.0f), 15.0f, Color.cyan);
        }

        // Rebuild text
        int charIndex = 0;
        // Number of characters behind the reveal front over which alpha falls from opaque to zero.
        int fadeBehindCount = 8;
        TE.Tokenizer.Token tok = tokenizer.getToken();
        bool usesColor = false;
        while (tok.type != TE.Tokenizer.Token.Type.End)
        {
            // Characters at or before charPosition clamp to 255. Example with charPosition 10:
            // index 14 gives 255 - 1020/8 = 128, and index 18 gives 0.
            int alpha = Mathf.Clamp(255 - ((charIndex - charPosition) * 255) / fadeBehindCount, 0, 255);

            switch (tok.type)
            {
                case TE.Tokenizer.Token.Type.Char:
                    // Characters before the page get no colour tag of their own; they have already
                    // scrolled out of view.
                    if (charIndex >= pageStart)
                    {
                        // Set only once the reveal front is past pageEnd and at least one
                        // character from pageStart on is processed.
                        if (charPosition > pageEnd)
                        {
                            scrollEnd = true;
                        }
                        Color32 fadeCol;
                        
                        // fade
                        if (charIndex < pageEnd)
                        {
                            fadeCol = printCol;
                            // Scales the current print colour's alpha; for example an alpha of 255
                            // with a fade of 128 gives 128.
                            fadeCol.a = (byte)Mathf.Clamp((fadeCol.a * alpha) / 255, 0, 255);
                        }
                        else
                        {
                            // Characters past the page are written fully transparent, so the
                            // layout and line breaks do not change as the page fills.
                            fadeCol = new Color(0, 0, 0, 0);
                        }

                        // A tag is emitted only when the colour changes, so fully revealed runs
                        // share a single colour tag.
                        if (!Compare(fadeCol, prevCol))
                        {
                            if (usesColor)
                            {
                                // Closes the previous colour through CloseAttrib, so any bold or
                                // italic opened inside it is closed and reopened around the new
                                // tag.
                                CloseAttrib(rebuiltText, "color", attribStack);
                            }
                            SetColor(rebuiltText, fadeCol);
                            attribStack.Add("color");
                            usesColor = true;
                        }

                        prevCol = fadeCol;
                    }    
                    // Records this character's offset in the new string so that the next frame's
                    // lookups match the layout of this string.
                    charMap[charIndex] = rebuiltText.Length;
                    rebuiltText.Append(tok.c);
                    charIndex++;
                    break;

                case TE.Tokenizer.Token.Type.BoldOn:
                    rebuiltText.Append("<b>");
                    attribStack.Add("b");
                    break;

                case TE.Tokenizer.Token.Type.BoldOff:
                    CloseAttrib(rebuiltText, "b", attribStack);
                    break;

                case TE.Tokenizer.Token.Type.ItalicsOn:
                    rebuiltText.Append("<i>");
                    attribStack.Add("i");
                    break;

                case TE.Tokenizer.Token.Type.ItalicsOff:
                    CloseAttrib(rebuiltText, "i", attribStack);
                    break;

                case TE.Tokenizer.Token.Type.ColorOn:
                    // Colour tokens only change printCol; the actual tags come from the fade
                    // logic, so nesting follows a stack of previous colours. ColourOff pops this
                    // stack, so colour tokens must be balanced.
                    colorStack.Push(printCol);
                    printCol = tok.col;
                    break;

                case TE.Tokenizer.Token.Type.ColourOff:
                    printCol = colorStack.Pop();
                    break;
            }

            tok = tokenizer.getToken();
        }

        // Closes the one colour tag still open. Other attributes left on attribStack are not
        // closed here.
        if (usesColor)
        {
            rebuiltText.Append("</color>");
        }

        text.text = rebuiltText.ToString();

        return scrollEnd;
    }

    /// <summary>
    /// Turns a token back into Unity rich-text markup; token types without a case here, such as
    /// Stop and Icon, write nothing.
    /// </summary>
    void AddToken(StringBuilder sb, TE.Tokenizer.Token token)
    {
        switch (token.type)
        {
            case TE.Tokenizer.Token.Type.Char: sb.Append(token.c); break;
            case TE.Tokenizer.Token.Type.BoldOn: sb.Append("<b>"); break;
            case TE.Tokenizer.Token.Type.BoldOff: sb.Append("</b>"); break;
            case TE.Tokenizer.Token.Type.ItalicsOn: sb.Append("<i>"); break;
            case TE.Tokenizer.Token.Type.ItalicsOff: sb.Append("</i>"); break;
            case TE.Tokenizer.Token.Type.ColorOn: sb.Append(string.Format("<color=#{0:X2}{1:X2}{2:X2}{3:X2}>", token.col.r, token.col.g, token.col.b, token.col.a)); break;
            case TE.Tokenizer.Token.Type.ColourOff: sb.Append("</color>"); break;
        }
    }

    /// <summary>
    /// Tokenizes the source once to build dialog and fill charMap. Character tokens and icons each
    /// add one charMap entry, and other markup passes through AddToken.
    /// </summary>
    private void SetText(string s)
    {
        StringBuilder rebuiltText = new StringBuilder();
        List<int> stops = new List<int>();
        TE.Tokenizer tokenizer = new TE.Tokenizer(s);
        for (TE.Tokenizer.Token tok = tokenizer.getToken(); 
             tok.type != TE.Tokenizer.Token.Type.End;
             tok = tokenizer.getToken())
        {
            switch (tok.type)
            {
                case TE.Tokenizer.Token.Type.Stop:
                    // Pause positions are recorded as string offsets in a local list.
                    stops.Add(rebuiltText.Length);
                    break;

                case TE.Tokenizer.Token.Type.Icon:
                    {
                        // Each icon is a child Image under the Text, so it moves with the Text
                        // while scrolling.
                        IconInfo inf = new IconInfo();
                        GameObject gameObject = new GameObject("icon");
                        gameObject.transform.SetParent(text.transform);
                        Image image = gameObject.AddComponent<Image>();
                        image.sprite = sprites[0];
                        image.preserveAspect = true;
                        // Puts the pivot at the sprite's local origin in normalized units; for
                        // example bounds min -0.5 and size 1 give a pivot of 0.5.
                        image.rectTransform.pivot = new Vector2(-image.sprite.bounds.min.x / image.sprite.bounds.size.x, -image.sprite.bounds.min.y / image.sprite.bounds.size.y);
                        inf.transform = image.rectTransform;
                        // A transparent "M" reserves roughly an icon's width in the layout, and
                        // charMap points at that M.
                        rebuiltText.Append("<color=#00000000>");
                        inf.charIndex = charMap.Count;
                        charMap.Add(rebuiltText.Length);
                        rebuiltText.Append("M</color>");
                        iconInfoList.Add(inf);
                    }
                    break;

                case TE.Tokenizer.Token.Type.Char:
                    {
                        int a = rebuiltText.Length;
                        charMap.Add(a);
                        AddToken(rebuiltText, tok);
                    }
                    break;

                default:
                    AddToken(rebuiltText, tok);
                    break;
            }
        }

        // The rebuilt string is both stored for later tokenizing and laid out right away, so the
        // generator has lines before the first BuildString.
        dialog = rebuiltText.ToString();
        text.text = dialog;
    }

    void Start()
    {
        // Loads a fixed sample string and starts printing from the first page.
        SetText("Lorem ipsum <b>dolor</b> sit amet, consectetur <i>adipiscing</i> elit, sed do eiusmod tempor incididunt ut labore et dolore magna aliqua. Ut enim ad minim veniam, quis nostrud exercitation ullamco laboris nisi ut aliquip ex ea commodo consequat. Duis aute irure dolor in reprehenderit in voluptate velit esse cillum dolore eu fugiat nulla pariatur. Excepteur sint occaecat cupidatat non proident, sunt in culpa qui officia deserunt mollit anim id est laborum.");
        GoState(State.Printing);
        // Recorded after the first layout, before any scrolling moves the Text.
        startHeight = text.transform.position.y;
    }

    /// <summary>
    /// Sets the state and applies its entry effects. Entering Printing resets the reveal front to
    /// the top of the page, so each new page starts again from transparent.
    /// </summary>
    private void GoState(State _state)
    {
        state = _state;
        switch (state)
        {
            case State.Printing:
                charPosition = pageStart;
                button.enabled = false;
                break;

            case State.Waiting:
                button.enabled = true;
                break;

            case State.Scrolling:
                button.enabled = false;
                break;
        }
    }

    void DrawCross(Vector3 pos, float size, Color color)
    {
    }

    /// <summary>
    /// Moves each icon to the horizontal centre of its placeholder character, using charMap to turn
    /// the icon's visible index into a layout index.
    /// </summary>
    private void UpdateIcons()
    {
        TextGenerator tg = text.cachedTextGenerator;
        UICharInfo[] charInfo = tg.GetCharactersArray();

        for (int i = 0; i < iconInfoList.Count; ++i)
        {
            IconInfo inf = iconInfoList[i];
            if (inf.charIndex < charInfo.Length)
            {
                int charMapIdx = charMap[inf.charIndex];
                Vector2 charCursor = charInfo[charMapIdx].cursorPos;
                // The Vector4 is converted to Vector3 with w dropped; x is the placeholder's
                // cursor plus half its width.
                Vector3 charOffset = new Vector4(charCursor.x + charInfo[charMapIdx].charWidth * 0.5f, charCursor.y, 0);
                inf.transform.position = text.transform.position + charOffset;
            }
        }
    }

    /// <summary>
    /// Per-frame driver: Printing rebuilds and advances the reveal, and Scrolling moves the Text up
    /// to the next page.
    /// </summary>
    void Update()
    {
        switch (state)
        {
            case State.Printing:
                // BuildString runs every frame, both to animate the fade and to report whether the
                // page is complete.
                if (BuildString())
                {
                    button.enabled = true;
                    // Polls the main player's input for action id 12 only while a finished page is
                    // shown.
                    Player p = SystemManager.instance.GetInput(PlayerType.MainPlayer);
                    if (p.GetButtonDown(12))
                    {
                        // More characters remain: the next page starts where this one ended, and
                        // the Text scrolls to it.
                        if (pageEnd < charMap.Count)
                        {
                            pageStart = pageEnd;
                            GoState(State.Scrolling);
                        }
                        else
                        {
                            // The last page was acknowledged, so the whole dialog object is
                            // hidden.
                            gameObject.SetActive(false);
                        }
                    }
                }
                else
                {
                    button.enabled = false;
                    // Reveals at most one character per frame. Adding 0.02 instead of resetting
                    // carries leftover time: at 60 fps (0.0167 s frames) the timer stays at or
                    // below zero each frame, so one character shows per frame.
                    updateTime -= Time.deltaTime;
                    if (updateTime <= 0)
                    {
                        updateTime += 0.02f;
                        charPosition++;
                    }
                }
                break;

            case State.Scrolling:
                {
                    float y = text.transform.position.y;
                    // Moves up at 1000 world units per second, independent of frame rate.
                    y += Time.deltaTime * 1000.0f;
                    // Printing resumes once the target is reached; this frame's y may overshoot
                    // the target slightly and is still applied below.
                    if (y >= scrollTarget + startHeight)
                    {
                        GoState(State.Printing);
                    }

                    // A Vector2 converts to a Vector3 with z set to 0.
                    text.transform.position = new Vector2(text.transform.position.x, y);
                }
                break;
        }
    }
}
