/*
 * Text component that turns <href data=... /> tags into clickable link text and <quad name=...
 * size=... width=... /> tags into child Image sprites. Setting text replaces each link tag with
 * its name, wrapped in a color tag when a color is given, and records each link's vertex range. It
 * then places pooled images for the quads and fits the rect width. On each mesh rebuild,
 * OnPopulateMesh hides each quad's placeholder glyph, moves its image onto it and turns link
 * ranges into hit boxes that OnPointerClick tests. Index math assumes four mesh vertices per
 * character.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Serialization;
using UnityEngine.UI;

public class ChatText : Text, IPointerClickHandler
{
    /// <summary>
    /// Called with the first link whose hit box holds the click point; clicks do nothing else when
    /// it is unset.
    /// </summary>
    public Action<HyperlinkInfo> onHrefClick; 

    /// <summary>
    /// Shared by every instance and each text-building method clears it first, so these calls must
    /// not nest.
    /// </summary>
    protected static readonly StringBuilder s_TextBuilder = new StringBuilder();
    /// <summary>
    /// Group 1 is greedy and holds everything after data= up to the last space before /&gt;; e.g.
    /// "&lt;href data=name=Shop color=red /&gt;" gives "name=Shop color=red".
    /// </summary>
    private static readonly Regex s_HrefRegex = new Regex(@"<href data=([^>\n]+) (/>)", RegexOptions.Singleline);
    private static readonly Regex s_QuadRegex = new Regex(@"<quad name=(.+?) size=(\d*\.?\d+%?) width=(\d*\.?\d+%?) />", RegexOptions.Singleline);
    private readonly List<HyperlinkInfo> m_HrefInfos = new List<HyperlinkInfo>();

    private readonly List<Image> m_ImagesPool = new List<Image>();

    private readonly List<ImagelinkInfo> m_ImagesVertexIndex = new List<ImagelinkInfo>();

    private string m_kSourceText;
    public Func<string, Sprite> onGetSprite;

    public bool IsRightText;
   
    /// <summary>
    /// Always false, so the plain vertex indices, which leave out color tag characters, are used
    /// rather than the rich ones.
    /// </summary>
    bool CalRichText { get { return false; } }

    /// <summary>
    /// Upper bound for the width fitted after each text change; 0 turns the fitting off.
    /// </summary>
    public float m_kTargetWidth = 1250;

    public bool DoRefresh = false;

    public override string text
    {
        get { return base.text; }
        set
        {
            m_kSourceText = value;
            m_kHreOutputText = GetHreOutputText(value);

            UpdateQuadImage();

            base.text = m_kHreOutputText;

            // preferredWidth is read after base.text is set, so it measures the new text: a
            // 300-wide text gets width 300, while a 2000-wide text is capped at 1250 by default.
            if (m_kTargetWidth != 0)
            {
                if (preferredWidth < m_kTargetWidth)
                {
                    RectTrans.sizeDelta = new Vector2(preferredWidth, RectTrans.sizeDelta.y);
                }
                else
                {
                    RectTrans.sizeDelta = new Vector2(m_kTargetWidth, RectTrans.sizeDelta.y);
                }
            }
            SetAllDirty();
        }
    }


    public RectTransform RectTrans
    {
        get
        {
            if (rectTrans == null)
            {
                rectTrans = gameObject.GetComponent<RectTransform>();
            }
            return rectTrans;
        }
    }

    

    private void Update()
    {
        // Inspector toggle that pushes text through the setter once; the first run captures the
        // source text, or the displayed text when none was set through the setter.
        if(DoRefresh)
        {
            DoRefresh = false;

            if(this.DevText == null)
            {
                this.DevText = m_kSourceText ?? text;
            }
            this.text = this.DevText;
        }
    }

    public override void SetVerticesDirty()
    {
        base.SetVerticesDirty();
    }
    
    protected override void Start()
    {
        base.Start();
        

    }

    string DevText;

    RectTransform rectTrans;
    string m_kHreOutputText;

    /// <summary>
    /// Gives each quad in the output text a pooled image, sized from the tag and given its sprite
    /// through onGetSprite, and records where its placeholder glyph sits in the mesh.
    /// </summary>
    protected void UpdateQuadImage()
    {
        // Mesh vertex positions are local to this rect's pivot and go straight into the images'
        // anchoredPosition, so the pivot is pinned to the center.
        gameObject.GetComponent<RectTransform>().pivot = new Vector2(0.5f, 0.5f);
        m_ImagesVertexIndex.Clear();
        int index = 0;
        Match match = null;
        ImagelinkInfo mImagelinkInfo = null;
        string img;
        float size;
        Image image;
        GameObject go;
        RectTransform imageRectTransform;
        foreach (Match match1 in s_QuadRegex.Matches(m_kHreOutputText))
        {
            match = match1;
            mImagelinkInfo = new ImagelinkInfo();
            // Last of the four vertices of the placeholder glyph, counting every tag character;
            // e.g. a quad at index 10 gives 43.
            mImagelinkInfo.m_iRichEndIndex = match.Index * 4 + 3;
            m_ImagesVertexIndex.Add(mImagelinkInfo);
            index += (match.Length - 1);
            // Destroyed images are dropped, and an empty pool is refilled from existing child
            // images before a new one is made.
            m_ImagesPool.RemoveAll(image1 => image1 == null);
            if (m_ImagesPool.Count == 0)
            {
                GetComponentsInChildren(m_ImagesPool);
            }

            if (m_ImagesVertexIndex.Count > m_ImagesPool.Count)
            {
                go = DefaultControls.CreateImage(new DefaultControls.Resources());
                go.layer = gameObject.layer;
                imageRectTransform = go.transform as RectTransform;
                if (imageRectTransform)
                {
                    imageRectTransform.SetParent(rectTransform);
                    imageRectTransform.localPosition = Vector3.zero;
                    imageRectTransform.localRotation = Quaternion.identity;
                    imageRectTransform.localScale = Vector3.one;
                }

                image = go.GetComponent<Image>();
                image.raycastTarget = false;
                m_ImagesPool.Add(image);
            }

            img = match.Groups[1].Value;
            size = float.Parse(match.Groups[2].Value.TrimEnd('%'), System.Globalization.CultureInfo.InvariantCulture);
            // A percent size is relative to the font size.
            if (match.Groups[2].Value.EndsWith("%"))
            {
                size = fontSize * size / 100;
            }

            image = m_ImagesPool[m_ImagesVertexIndex.Count - 1];
            image.gameObject.hideFlags = HideFlags.None;
            image.gameObject.hideFlags = HideFlags.HideInHierarchy;
            // The sprite is looked up only when the name changed; it stays as it was when
            // onGetSprite is unset.
            if (image.sprite == null || image.sprite.name != img)
            {
                if (onGetSprite != null)
                    image.sprite = onGetSprite(img);
            }
            image.rectTransform.sizeDelta = new Vector2(size, size);
            image.enabled = true;
        }

        int count = 0;
        index = 0;
        // This second pass runs over the source with links reduced to bare names, and each earlier
        // quad counts as one character. E.g. in "ab<quad .../>c<quad .../>" the quads are
        // characters 2 and 4, giving end indices 11 and 19. Entries are read by position.
        foreach (Match match1 in s_QuadRegex.Matches(ClearHreOutputText(m_kSourceText)))
        {
            match = match1;
            mImagelinkInfo = m_ImagesVertexIndex[count];
            count++;
            mImagelinkInfo.m_iEndIndex = (match.Index - index) * 4 + 3;
            index += (match.Length - 1);
        }

        // Pooled images past the quad count are disabled, not destroyed, so they can be reused.
        for (int i = m_ImagesVertexIndex.Count; i < m_ImagesPool.Count; i++)
        {
            if (m_ImagesPool[i])
            {
                m_ImagesPool[i].enabled = false;
            }
        }
    }
    
    /// <summary>
    /// Runs after the base mesh is built, so the stored vertex indices refer to this mesh. A quad
    /// whose index is past the vertex count keeps its image where it was.
    /// </summary>
    protected override void OnPopulateMesh(VertexHelper toFill)
    {
        base.OnPopulateMesh(toFill);
        CalHrefBounds(toFill);
        UIVertex vert;
        vert = new UIVertex();
        for (int i = 0; i < m_ImagesVertexIndex.Count; ++i)
        {
            ImagelinkInfo mImagelinkInfo = m_ImagesVertexIndex[i];
            RectTransform imageRectTransform = m_ImagesPool[i].rectTransform;
            Vector2 size = imageRectTransform.sizeDelta;
            int endIndex = CalRichText ? mImagelinkInfo.m_iRichEndIndex : mImagelinkInfo.m_iEndIndex;
            if (endIndex < toFill.currentVertCount)
            {
                toFill.PopulateUIVertex(ref vert, endIndex);
                // The image is offset by half its size from the glyph's last vertex.
                imageRectTransform.anchoredPosition = new Vector2(vert.position.x + size.x / 2, vert.position.y + size.y / 2);

                // Moves vertices endIndex-2 to endIndex onto vertex endIndex-3, so the placeholder
                // glyph has no area and only the image shows.
                for (int ii = endIndex, im = endIndex - 3; ii > im; ii--)
                {
                    toFill.PopulateUIVertex(ref vert, im);
                    toFill.SetUIVertex(vert, ii);
                }
            }
        }
    }

    /// <summary>
    /// Walks each link's vertices in order. A vertex left of the current box's minimum x means the
    /// text wrapped, so that box is closed and a new one begun; a link over two lines gets two
    /// rects. A link starting past the vertex count gets none.
    /// </summary>
    private void CalHrefBounds(VertexHelper toFill)
    {
        UIVertex vert;

        vert = new UIVertex();
        foreach (var mHyperlinkInfo in m_HrefInfos)
        {
            mHyperlinkInfo.boxes.Clear();
            var startIndex = CalRichText ? mHyperlinkInfo.m_iRichStartIndex : mHyperlinkInfo.m_iStartIndex;
            var endIndex = CalRichText ? mHyperlinkInfo.m_iRickEndIndex : mHyperlinkInfo.m_iEndIndex;
            if (startIndex < toFill.currentVertCount)
            {
                toFill.PopulateUIVertex(ref vert, startIndex);
                var pos = vert.position;
                var bounds = new Bounds(pos, Vector3.zero);
                for (var ii = startIndex; ii < endIndex; ii++)
                {
                    if (ii >= toFill.currentVertCount)
                    {
                        break;
                    }

                    toFill.PopulateUIVertex(ref vert, ii);
                    pos = vert.position;
                    if (pos.x < bounds.min.x)
                    {
                        mHyperlinkInfo.boxes.Add(new Rect(bounds.min, bounds.size));
                        bounds = new Bounds(pos, Vector3.zero);
                    }
                    else
                    {
                        bounds.Encapsulate(pos);
                    }
                }
                mHyperlinkInfo.boxes.Add(new Rect(bounds.min, bounds.size));
            }
        }
    }
    /// <summary>
    /// Replaces each link tag with its bare name and no color tag, giving UpdateQuadImage positions
    /// free of color markup.
    /// </summary>
    protected virtual string ClearHreOutputText(string outputText)
    {
        s_TextBuilder.Length = 0;

        int indexText = 0;
        foreach (Match match in s_HrefRegex.Matches(outputText))
        {
            var hyperlinkInfo = new HyperlinkInfo(match);
            s_TextBuilder.Append(
                outputText.Substring(indexText, match.Index - indexText));
            { 
                var tName = hyperlinkInfo.GetHrefAttribute("name") ?? "";
                s_TextBuilder.Append(tName);
            }
            indexText = match.Index + match.Length;
        }

        var endString = outputText.Substring(indexText, outputText.Length - indexText);
        s_TextBuilder.Append(endString);
        return s_TextBuilder.ToString();
    }
    /// <summary>
    /// Replaces each quad tag with one character, so index math sees every image as a single glyph.
    /// </summary>
    protected virtual string ClearQuadOutputText(string outputText)
    {
        s_TextBuilder.Length = 0;

        int indexText = 0;
        foreach (Match match in s_QuadRegex.Matches(outputText))
        {
            s_TextBuilder.Append(
                outputText.Substring(indexText, match.Index - indexText));

            {
                s_TextBuilder.Append("P");
            }
            indexText = match.Index + match.Length;
        }

        var endString = outputText.Substring(indexText, outputText.Length - indexText);
        s_TextBuilder.Append(endString);
        return s_TextBuilder.ToString();
    }
    /// <summary>
    /// Returns the text with every link tag replaced by its name and refills m_HrefInfos. A missing
    /// name gives an empty link, whose end index is its start minus one.
    /// </summary>
    protected virtual string GetHreOutputText(string outputText)
    {
        m_HrefInfos.Clear();
        var indexText = 0;
        int valIndexCount = 0;
        string msgText = ClearQuadOutputText(outputText);
        // Reset only after ClearQuadOutputText returns, because both use the same static builder.
        s_TextBuilder.Length = 0;
        foreach (Match match in s_HrefRegex.Matches(msgText))
        {
            var hyperlinkInfo = new HyperlinkInfo(match);
            s_TextBuilder.Append(
                outputText.Substring(indexText,match.Index - indexText));
            // The plain index leaves out color tag characters of earlier links, while the rich
            // index counts them. E.g. "hi " then name "ok" with color "red" gives a plain start of
            // 12 and end of 19. The rich start is 12 + 11*4 = 56, since "<color=red>" has 11
            // characters, and valIndexCount grows by 19.
            hyperlinkInfo.m_iStartIndex = s_TextBuilder.Length * 4 - valIndexCount * 4;

            var tName = hyperlinkInfo.GetHrefAttribute("name") ?? "";
            var color = hyperlinkInfo.GetHrefAttribute("color");
            if (color != null)
            {
                hyperlinkInfo.m_iRichStartIndex = s_TextBuilder.Length * 4 + ("<color=" + color + ">").Length * 4;
                s_TextBuilder.Append("<color=" + color + ">" + tName + "</color>");
                hyperlinkInfo.m_iRickEndIndex = hyperlinkInfo.m_iRichStartIndex + tName.Length * 4 - 1;
                valIndexCount += ("<color=" + color + "></color>").Length;
            }
            else
            {
                hyperlinkInfo.m_iRichStartIndex = s_TextBuilder.Length * 4;
                s_TextBuilder.Append(tName);
            }
            hyperlinkInfo.m_iEndIndex = hyperlinkInfo.m_iStartIndex + tName.Length * 4 - 1;
            hyperlinkInfo.m_iRickEndIndex = hyperlinkInfo.m_iRichStartIndex + tName.Length * 4 - 1;  
             
          
            m_HrefInfos.Add(hyperlinkInfo);
            indexText = match.Index + match.Length;
        }

        // The returned text is rebuilt here from the unmodified source, so quad tags stay in it
        // for Text to lay out.
        indexText = 0;
        valIndexCount = 0;
        s_TextBuilder.Length = 0;
        foreach (Match match in s_HrefRegex.Matches(outputText))
        {
            var hyperlinkInfo = new HyperlinkInfo(match);
            s_TextBuilder.Append(
                outputText.Substring(indexText, match.Index - indexText));
            hyperlinkInfo.m_iStartIndex = s_TextBuilder.Length * 4 - valIndexCount * 4;
             
            var tName = hyperlinkInfo.GetHrefAttribute("name") ?? "";
            var color = hyperlinkInfo.GetHrefAttribute("color");
            if (color != null)
            {
                hyperlinkInfo.m_iRichStartIndex = s_TextBuilder.Length * 4 + ("<color=" + color + ">").Length * 4;
                s_TextBuilder.Append("<color=" + color + ">" + tName + "</color>");
                hyperlinkInfo.m_iRickEndIndex = hyperlinkInfo.m_iRichStartIndex + tName.Length * 4 - 1;
                valIndexCount += ("<color=" + color + "></color>").Length;
            }
            else
            {
                hyperlinkInfo.m_iRichStartIndex = s_TextBuilder.Length * 4;
                s_TextBuilder.Append(tName);
            }
            hyperlinkInfo.m_iEndIndex = hyperlinkInfo.m_iStartIndex + tName.Length * 4 - 1;
            hyperlinkInfo.m_iRickEndIndex = hyperlinkInfo.m_iRichStartIndex + tName.Length * 4 - 1;
            indexText = match.Index + match.Length;
        }

        s_TextBuilder.Append(outputText.Substring(indexText, outputText.Length - indexText));
        return s_TextBuilder.ToString();
    }

    /// <summary>
    /// The click is mapped into this rect's local space, the same space as the hit boxes; the
    /// search stops at the first link hit.
    /// </summary>
    public void OnPointerClick(PointerEventData eventData)
    {
        Vector2 lp;
        RectTransformUtility.ScreenPointToLocalPointInRectangle(rectTransform, eventData.position, eventData.pressEventCamera, out lp);

        foreach (var hrefInfo in m_HrefInfos)
        {
            var boxes = hrefInfo.boxes;
            for (var ii = 0; ii < boxes.Count; ++ii)
            {
                if (boxes[ii].Contains(lp))
                {
                    onHrefClick?.Invoke(hrefInfo);
                    Debug.Log(hrefInfo.m_kData);

                    return;
                }
            }
        }
    }

    public class HyperlinkInfo
    {
        public readonly List<Rect> boxes = new List<Rect>();

        public int m_iStartIndex;
        public int m_iEndIndex;
        public int m_iRichStartIndex;
        public int m_iRickEndIndex;
        public string m_kData;

        public HyperlinkInfo(string data)
        {
            var match = s_HrefRegex.Match(data);
            if (match != null)
            {
                this.m_kData = match.Groups[1].Value;
            }
        }
        public HyperlinkInfo(Match match)
        {
            this.m_kData = match.Groups[1].Value;
        }
        /// <summary>
        /// Returns the text from one character past the first occurrence of attr up to the next
        /// space, or to the next double quote when no space follows; with neither, Substring throws
        /// and null is returned. E.g. "name=Shop color=red" with "name" gives "Shop".
        /// </summary>
        public string GetHrefAttribute(string attr)
        {
            try
            {
                var strData = this.m_kData;
                if (!strData.Contains(attr))
                {
                    return null;
                }
                var startIndex = strData.IndexOf(attr) + attr.Length + 1;
                var endIndex = strData.IndexOf(' ', startIndex);
                if (endIndex < startIndex)
                {
                    endIndex = strData.IndexOf('\"', startIndex);
                }
                strData = strData.Substring(startIndex, endIndex - startIndex);
                return strData;
            }
            catch
            {
                return null;
            }
        }
    }
    /// <summary>
    /// Vertex index of the last vertex of a quad's placeholder glyph, without and with color tag
    /// characters.
    /// </summary>
    private class ImagelinkInfo
    {
        public int m_iEndIndex;
        public int m_iRichEndIndex;
    }
}
