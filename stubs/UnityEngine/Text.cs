// Stand-in for Unity's Text, Font and TextGenerator. Not Unity: a plain text layout with no glyph
// data, where every glyph advances half the font size. Like Unity's generator it yields four
// vertices (top-left, top-right, bottom-right, bottom-left) per character, spaces and newlines
// included; rich-text tags yield none and a <quad/> tag yields one quad. <color=#rrggbb> colours
// the glyphs up to its </color>; a named colour keeps the colour around it.
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace UnityEngine
{
    public class Font : Object { }

    public struct UILineInfo
    {
        public int startCharIdx;
    }

    public struct TextGenerationSettings
    {
        public Font font;
        public Color color;
        public int fontSize;
        public float lineSpacing;
        public bool richText;
        public Vector2 generationExtents;
        public Vector2 pivot;
    }

    public class TextGenerator
    {
        static readonly Regex s_Tag = new Regex(@"\G(?:<quad [^>]*/>|</?[bi]>|<color=[^>]+>|</color>|<size=\d+>|</size>)");

        readonly List<UIVertex> m_Verts = new List<UIVertex>();
        readonly List<UILineInfo> m_Lines = new List<UILineInfo>();
        float m_Width;

        public IList<UIVertex> verts { get { return m_Verts; } }
        public IList<UILineInfo> lines { get { return m_Lines; } }
        public int characterCountVisible { get { return m_Verts.Count / 4; } }

        // Lays the text out from the rect's top-left, in local space about the pivot, wrapping a
        // line at the rect width when there is one.
        public bool PopulateWithErrors(string str, TextGenerationSettings settings, GameObject context)
        {
            m_Verts.Clear();
            m_Lines.Clear();
            m_Width = 0;
            if (settings.font == null)
                return false;
            var extents = settings.generationExtents;
            float advance = settings.fontSize * 0.5f;
            float lineHeight = settings.fontSize * settings.lineSpacing;
            float left = -settings.pivot.x * extents.x;
            float x = left;
            float y = (1 - settings.pivot.y) * extents.y;
            m_Lines.Add(new UILineInfo());
            var colors = new Stack<Color32>();
            colors.Push(settings.color);
            for (int i = 0; i < str.Length; i++)
            {
                var tag = settings.richText ? s_Tag.Match(str, i) : Match.Empty;
                bool quad = tag.Success && tag.Value.StartsWith("<quad");
                if (tag.Success)
                    i += tag.Length - 1;
                if (tag.Success && tag.Value.StartsWith("<color="))
                    colors.Push(tag.Value.StartsWith("<color=#") ? HexColor(tag.Value.Substring(8, 6)) : colors.Peek());
                else if (tag.Value == "</color>" && colors.Count > 1)
                    colors.Pop();
                if (tag.Success && !quad)
                    continue;
                bool newline = !quad && str[i] == '\n';
                float width = newline ? 0 : advance;
                if (extents.x > 0 && x > left && x + width > left + extents.x + 0.001f)
                    NewLine(ref x, ref y, left, lineHeight);
                var color = colors.Peek();
                m_Verts.Add(new UIVertex { position = new Vector3(x, y, 0), color = color });
                m_Verts.Add(new UIVertex { position = new Vector3(x + width, y, 0), color = color });
                m_Verts.Add(new UIVertex { position = new Vector3(x + width, y - settings.fontSize, 0), color = color });
                m_Verts.Add(new UIVertex { position = new Vector3(x, y - settings.fontSize, 0), color = color });
                x += width;
                m_Width = Math.Max(m_Width, x - left);
                if (newline)
                    NewLine(ref x, ref y, left, lineHeight);
            }
            return true;
        }

        static Color32 HexColor(string hex)
        {
            var rgb = Convert.ToInt32(hex, 16);
            return new Color32((byte)(rgb >> 16), (byte)(rgb >> 8), (byte)rgb, 255);
        }

        void NewLine(ref float x, ref float y, float left, float lineHeight)
        {
            x = left;
            y -= lineHeight;
            m_Lines.Add(new UILineInfo { startCharIdx = characterCountVisible });
        }

        public float GetPreferredWidth(string str, TextGenerationSettings settings)
        {
            settings.generationExtents = Vector2.zero;
            PopulateWithErrors(str, settings, null);
            return m_Width;
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : MaskableGraphic
    {
        [SerializeField] string m_Text = "";
        TextGenerator m_TextCache;
        protected bool m_DisableFontTextureRebuiltCallback;

        public Font font { get; set; }
        public int fontSize { get; set; } = 14;
        public float lineSpacing { get; set; } = 1;
        public bool supportRichText { get; set; } = true;

        public virtual string text
        {
            get { return m_Text; }
            set
            {
                m_Text = value ?? "";
                SetVerticesDirty();
            }
        }

        public TextGenerator cachedTextGenerator { get { return m_TextCache ?? (m_TextCache = new TextGenerator()); } }
        /// <summary>
        /// Fixed at 1 here, so OnPopulateMesh leaves positions unscaled; Unity derives it from the
        /// canvas and the font.
        /// </summary>
        public float pixelsPerUnit { get { return 1; } }
        public virtual float preferredWidth { get { return new TextGenerator().GetPreferredWidth(m_Text, GetGenerationSettings(Vector2.zero)); } }

        public TextGenerationSettings GetGenerationSettings(Vector2 extents)
        {
            return new TextGenerationSettings
            {
                font = font,
                color = color,
                fontSize = fontSize,
                lineSpacing = lineSpacing,
                richText = supportRichText,
                generationExtents = extents,
                pivot = rectTransform.pivot,
            };
        }

        protected override void OnPopulateMesh(VertexHelper toFill)
        {
            toFill.Clear();
            if (font == null)
                return;
            cachedTextGenerator.PopulateWithErrors(text, GetGenerationSettings(rectTransform.rect.size), gameObject);
            var verts = cachedTextGenerator.verts;
            var quad = new UIVertex[4];
            // Vertices are copied as generated; Unity also shifts all of them by the rounding
            // offset of the first vertex when that offset is not zero.
            for (int i = 0; i < verts.Count; i++)
            {
                quad[i & 3] = verts[i];
                quad[i & 3].position *= 1 / pixelsPerUnit;
                if ((i & 3) == 3)
                    toFill.AddUIVertexQuad(quad);
            }
        }
    }
}
