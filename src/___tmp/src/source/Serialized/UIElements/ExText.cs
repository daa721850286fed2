/*
 * A Text component whose mesh builder keeps only the quads of visible glyphs and scales each one's
 * alpha by its position in the sequence of drawn items. Characters inside rich-text tags, spaces,
 * newlines and zero-width glyphs are skipped, and each "<quad" tag uses one slot in the sequence.
 * SetFade supplies the positions of the alpha bands and marks the vertices dirty, so the next
 * OnPopulateMesh applies them; this lets callers reveal or fade text one item at a time without
 * regenerating the string.
 */
using System.Collections.Generic;
using UnityEngine;

namespace UnityEngine.UI
{
    [AddComponentMenu("UI/ExText", 10)]
    public class ExText : Text
    {
        // character indexes in text lists
        private int fadeStart;
        /// <summary>
        /// With these defaults, and every other position at zero, no position falls in the ramp
        /// below 65535, so all glyphs are drawn fully opaque.
        /// </summary>
        private int fadeEnd = 65535;
        private int fadePos;
        private int fadeLength = 8;
        private float scrollFade = 1;
        private int scrollStart;
        private int scrollEnd;

        // required for correct alpha calculation
        private readonly List<UICharInfo> characterList = new List<UICharInfo>();
        // character indexes in vertex lists
        private readonly List<int> requiredQuads = new List<int>();
        // required alpha for individual quads
        private readonly List<byte> quadAlpha = new List<byte>();
        private readonly UIVertex[] m_TempVerts = new UIVertex[4];

        /// <summary>
        /// The values count drawn items, not string characters: glyphs that produce no quad and tag
        /// text do not advance the count.
        /// </summary>
        public void SetFade(int _fadeStart, int _fadeEnd, int _fadeLength, int _fadePos, float _scrollFade, int _scrollStart, int _scrollEnd)
        {
            fadeStart = _fadeStart;
            fadeEnd = _fadeEnd;
            fadePos = _fadePos;
            fadeLength = _fadeLength;
            scrollFade = _scrollFade;
            scrollStart = _scrollStart;
            scrollEnd = _scrollEnd;
            SetVerticesDirty();
        }

        // modified OnPopulateMesh
        protected override void OnPopulateMesh(VertexHelper toFill)
        {
            // Returns before the rebuild-callback flag is set, so the flag is only ever set
            // together with the reset at the end of this method.
            if (font == null)
                return;

            // We don't care if we the font Texture changes while we are doing our Update.
            // The end result of cachedTextGenerator will be valid for this instance.
            // Otherwise we'd need a m_FontTextureChangedList.Rebuild which is expensive.
            m_DisableFontTextureRebuiltCallback = true;

            Vector2 extents = rectTransform.rect.size;

            var settings = GetGenerationSettings(extents);
            // The generator gets the full string including tags; characterList and verts are then
            // addressed by string index.
            cachedTextGenerator.Populate(text, settings);

            Rect inputRect = rectTransform.rect;

            // get the text alignment anchor point for the text in local space
            Vector2 textAnchorPivot = GetTextAnchorPivot(alignment);
            Vector2 refPoint = Vector2.zero;
            refPoint.x = Mathf.Lerp(inputRect.xMin, inputRect.xMax, textAnchorPivot.x);
            refPoint.y = Mathf.Lerp(inputRect.yMin, inputRect.yMax, textAnchorPivot.y);

            // Determine fraction of pixel to offset text mesh.
            Vector2 roundingOffset = PixelAdjustPoint(refPoint) - refPoint;

            // Apply the offset to the vertices
            IList<UIVertex> verts = cachedTextGenerator.verts;
            // Generated positions are in pixels; multiplying by this converts them to canvas
            // units, as the base Text does.
            float unitsPerPixel = 1 / pixelsPerUnit;
            
            // get character details
            cachedTextGenerator.GetCharacters(characterList);

            // Both lists are rebuilt every populate and stay parallel: entry i of quadAlpha is the
            // alpha for the quad starting at vertex requiredQuads[i].
            requiredQuads.Clear();
            quadAlpha.Clear();
            string s = text;
            int curQuadCount = 0;
            bool insideQuadTag = false;
            // A '<' starts skipping until the next '>', so tag characters never become quads.
            for (int charOffset = 0; charOffset < s.Length; charOffset++)
            {
                char lastChar = s[charOffset];
                // process quad tags
                if (insideQuadTag)
                    insideQuadTag = lastChar != '>';
                else
                {
                    if (lastChar == '<')
                    {
                        insideQuadTag = true;
                        // Only a "<quad" tag counts toward the fade sequence, so an inline image
                        // fades in step with the text around it.
                        if (charOffset + 5 < s.Length)
                        {
                            string tag = s.Substring(charOffset, 5);
                            if (tag == "<quad")
                                curQuadCount++;
                        }
                    }
                    else
                    {
                        // get character width
                        UICharInfo character = characterList[charOffset];
                        // Spaces, newlines and zero-width characters are passed over without
                        // advancing curQuadCount, so they never delay the fade.
                        if (character.charWidth > 0 && lastChar != ' ' && lastChar != '\n')
                        {
                            // remember that character will be rendered
                            requiredQuads.Add(charOffset * 4);

                            // calic quad alpha
                            float alpha = 1f;
                            // The bands are checked in order: before scrollStart hidden, before
                            // scrollEnd at scrollFade, before fadeStart opaque, from fadeEnd
                            // hidden, otherwise a linear ramp. With fadeStart 10, fadePos 0 and
                            // fadeLength 8, item 12 gets 1 - 2/8 = 0.75, and item 18 or later gets
                            // 0.
                            if (curQuadCount < scrollStart)
                                alpha = 0;
                            else
                            if (curQuadCount < scrollEnd)
                                alpha = scrollFade;
                            else
                            if (curQuadCount < fadeStart)
                                alpha = 1;
                            else
                            if (curQuadCount >= fadeEnd)
                                alpha = 0;
                            else
                                alpha = Mathf.Clamp(1 - ((curQuadCount - (fadeStart + fadePos)) * (1f / fadeLength)), 0, 1);
                            // Stored as a byte, so 0.75 becomes RoundToInt(191.25) = 191.
                            quadAlpha.Add((byte)Mathf.RoundToInt(alpha * 255));
                            curQuadCount++;
                        }
                    }
                }
            }
            int requiredQuadCount = requiredQuads.Count;
            toFill.Clear();

            // The two loops differ only in adding the pixel-snap offset, which is skipped when the
            // anchor point already lands on a pixel.
            if (roundingOffset == Vector2.zero)
            {
                for (int i = 0; i < requiredQuadCount; i++)
                {
                    int firstVert = requiredQuads[i];
                    byte alpha = quadAlpha[i];
                    int j = 0;
                    while (j < 4)
                    {
                        m_TempVerts[j] = verts[firstVert + j];
                        m_TempVerts[j].position *= unitsPerPixel;

                        // Scales the vertex's own alpha by the band value using integer
                        // arithmetic; a vertex alpha of 255 with a band value of 191 gives 191,
                        // and a band value of 0 gives a transparent quad that is still emitted.
                        m_TempVerts[j].color.a = (byte)(m_TempVerts[j].color.a * alpha / 255);
                        j++;
                    }
                    toFill.AddUIVertexQuad(m_TempVerts);
                }
            }
            else
            {
                for (int i = 0; i < requiredQuadCount; i++)
                {
                    int firstVert = requiredQuads[i];
                    byte alpha = quadAlpha[i];
                    int j = 0;
                    while (j < 4)
                    {
                        m_TempVerts[j] = verts[firstVert + j];
                        m_TempVerts[j].position *= unitsPerPixel;
                        m_TempVerts[j].position.x += roundingOffset.x;
                        m_TempVerts[j].position.y += roundingOffset.y;

                        m_TempVerts[j].color.a = (byte)(m_TempVerts[j].color.a * alpha / 255);

                        j++;
                    }
                    toFill.AddUIVertexQuad(m_TempVerts);
                }
            }
            // Turns the font-texture rebuild callback back on, now that this mesh build is done.
            m_DisableFontTextureRebuiltCallback = false;
        }
    }
}
