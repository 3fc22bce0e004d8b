/*
 * Text component that builds its own mesh so it can draw an eight-direction outline and optionally
 * lay lines out vertically. OnPopulateMesh runs the cached generator, scales the vertices into
 * local units and groups every four into a glyph quad. With m_OutLine on, ApplyShadowZeroAlloc
 * first emits eight shifted, recoloured copies of each quad, so each character owns nine quads
 * with the real glyph last. When IsVirtical is set, VirticalText then moves every character, and
 * modifyText relies on that nine-quad layout.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Serialization;


public class OutLineText : Text
{
    public bool IsVirtical;
    private float lineSpace = 1f;
    private float textSpace = 1f;

    private float xOffset;
    private float yOffset;
    //描边颜色
    public Color m_OutLineColor = Color.black;
    //是否描边
    public bool m_OutLine;
    //偏移（这个就是粗细）
    public float m_OutLineOffsetX;
    public float m_OutLineOffsetY;

    /// <summary>
    /// Scratch quad reused for every glyph; ApplyShadowZeroAlloc shifts it in place and restores
    /// it, so the glyph quad added afterwards is unchanged.
    /// </summary>
    private UIVertex[] m_TempVerts = new UIVertex[4];
    private Color32[] m_TempColors = new Color32[4];

    //重写原类里的这个方法
    protected override void OnPopulateMesh(VertexHelper toFill)
    {
        if (font == null)
            return;

        m_DisableFontTextureRebuiltCallback = true;

        Vector2 extents = rectTransform.rect.size;

        var settings = GetGenerationSettings(extents);
        cachedTextGenerator.PopulateWithErrors(text, settings, gameObject);

        IList<UIVertex> verts = cachedTextGenerator.verts;
        float unitsPerPixel = 1 / pixelsPerUnit;

        //处理文字整体参数（应该是偏移数据）
        int vertCount = verts.Count;
        if (vertCount <= 0)
        {
            toFill.Clear();
            return;
        }

        // Pixel-snap correction: the first vertex is snapped with PixelAdjustPoint, and the same
        // difference is applied to every vertex so the whole text stays aligned to pixels.
        Vector2 roundingOffset = new Vector2(verts[0].position.x, verts[0].position.y) * unitsPerPixel;
        roundingOffset = PixelAdjustPoint(roundingOffset) - roundingOffset;
        toFill.Clear();
        if (roundingOffset != Vector2.zero && !m_OutLine)
        {
            for (int i = 0; i < vertCount; ++i)
            {
                // i & 3 is i mod 4, so each run of four generator vertices fills the scratch quad
                // and the fourth one emits it.
                int tempVertsIndex = i & 3;
                m_TempVerts[tempVertsIndex] = verts[i];
                m_TempVerts[tempVertsIndex].position *= unitsPerPixel;
                m_TempVerts[tempVertsIndex].position.x += roundingOffset.x;
                m_TempVerts[tempVertsIndex].position.y += roundingOffset.y;
                if (tempVertsIndex == 3)
                    toFill.AddUIVertexQuad(m_TempVerts);
            }
        }
        else if (m_OutLine)
        {
            //处理是否描边
            //处理文字每个定点数据
            for (int i = 0; i < verts.Count; ++i)
            {
                int tempVertsIndex = i & 3;
                m_TempVerts[tempVertsIndex] = verts[i];
                m_TempVerts[tempVertsIndex].position *= unitsPerPixel;
                m_TempVerts[tempVertsIndex].position.x += roundingOffset.x;
                m_TempVerts[tempVertsIndex].position.y += roundingOffset.y;
                m_TempVerts[tempVertsIndex].uv1 = Vector2.zero;
                if (tempVertsIndex == 3)
                {
                    // The order matters to modifyText: four diagonal shadows, then four axis
                    // shadows, then the glyph itself, giving nine quads per character.
                    ApplyShadowZeroAlloc(ref m_TempVerts, m_OutLineColor, m_OutLineOffsetX, m_OutLineOffsetY, toFill);
                    ApplyShadowZeroAlloc(ref m_TempVerts, m_OutLineColor, m_OutLineOffsetX, -m_OutLineOffsetY, toFill);
                    ApplyShadowZeroAlloc(ref m_TempVerts, m_OutLineColor, -m_OutLineOffsetX, m_OutLineOffsetY, toFill);
                    ApplyShadowZeroAlloc(ref m_TempVerts, m_OutLineColor, -m_OutLineOffsetX, -m_OutLineOffsetY, toFill);

                    ApplyShadowZeroAlloc(ref m_TempVerts, m_OutLineColor, m_OutLineOffsetX, 0, toFill);
                    ApplyShadowZeroAlloc(ref m_TempVerts, m_OutLineColor, 0, m_OutLineOffsetY, toFill);
                    ApplyShadowZeroAlloc(ref m_TempVerts, m_OutLineColor, -m_OutLineOffsetX, 0, toFill);
                    ApplyShadowZeroAlloc(ref m_TempVerts, m_OutLineColor, 0, -m_OutLineOffsetY, toFill);

                    toFill.AddUIVertexQuad(m_TempVerts);
                }
            }
        }
        else
        {
            //处理文字每个定点数据
            for (int i = 0; i < vertCount; ++i)
            {
                int tempVertsIndex = i & 3;
                m_TempVerts[tempVertsIndex] = verts[i];
                m_TempVerts[tempVertsIndex].position *= unitsPerPixel;
                if (tempVertsIndex == 3)
                    toFill.AddUIVertexQuad(m_TempVerts);
            }
        }

        // Vertical layout runs after the quads exist, because it edits vertices already in toFill.
        m_DisableFontTextureRebuiltCallback = false;
        if (IsVirtical)
            VirticalText(toFill);
    }

    /// <summary>
    /// 多文本竖直排列
    /// </summary>
    /// <param name="toFill">To fill.</param>
    private void VirticalText(VertexHelper toFill)
    {
        if (!IsActive())
            return;
        // Column pitch and character pitch both use fontSize times lineSpacing. The offsets put
        // the first slot half a font size inside half the sizeDelta. Example: width 200, height
        // 300 and fontSize 20 give xOffset 90 and yOffset 140.
        lineSpace = fontSize * lineSpacing;
        textSpace = fontSize * lineSpacing;
        xOffset = rectTransform.sizeDelta.x / 2 - fontSize / 2;
        yOffset = rectTransform.sizeDelta.y / 2 - fontSize / 2;
        for (int i = 0; i < cachedTextGenerator.lines.Count; i++)
        {
            //遍历每行文本
            UILineInfo line = cachedTextGenerator.lines[i];
            int linePos = i;
            // A line's characters run up to the next line's start index, and the last line runs to
            // characterCountVisible.
            if (i + 1 < cachedTextGenerator.lines.Count)
            {
                UILineInfo endLine = cachedTextGenerator.lines[i + 1];
                int charPos = 0;
                for (int n = line.startCharIdx; n < endLine.startCharIdx; n++)
                {
                    modifyText(toFill, n, charPos++, linePos);
                }
            }
            else if (i + 1 == cachedTextGenerator.lines.Count)
            {
                int charPos = 0;
                for (int n = line.startCharIdx; n < cachedTextGenerator.characterCountVisible; n++)
                {
                    modifyText(toFill, n, charPos++, linePos);
                }
            }
        }
    }

    /// <summary>
    /// i is a character index, charYPos is its slot down the column, and charXPos is its column
    /// (the line index).
    /// </summary>
    private void modifyText(VertexHelper helper, int i, int charYPos, int charXPos)
    {
        //描边时每个字符先有八个阴影四边形，最后才是字符本身
        int quadCount = m_OutLine ? 9 : 1;
        // Maps a character to its glyph quad, the last of its quads. Example with outline:
        // character 2 gives 2*9+8 = 26, which is vertices 104 to 107, with its shadows in quads 18
        // to 25.
        i = i * quadCount + quadCount - 1;
        UIVertex vertex = new UIVertex();
        if (helper.currentVertCount > (i * 4)) //我们需要判断一下当前传入的字符数量是否超过了顶点数量
            helper.PopulateUIVertex(ref vertex, i * 4);//获取字符左下角顶点坐标
        UIVertex vertex1 = new UIVertex();
        if (helper.currentVertCount > (i * 4) + 1)
            helper.PopulateUIVertex(ref vertex1, (i * 4) + 1);//获取字符左上角顶点坐标
        UIVertex vertex2 = new UIVertex();
        if (helper.currentVertCount > (i * 4) + 2)
            helper.PopulateUIVertex(ref vertex2, (i * 4) + 2);//获取字符右上角顶点坐标
        UIVertex vertex3 = new UIVertex();
        if (helper.currentVertCount > (i * 4) + 3)
            helper.PopulateUIVertex(ref vertex3, (i * 4) + 3);//获取字符右下角顶点坐标
        // The glyph's centre is the midpoint of corners 0 and 2, which are diagonal opposites.
        // This matrix moves that centre to the origin.
        Matrix4x4 m = Matrix4x4.TRS(-Vector3.Lerp(vertex.position, vertex2.position, 0.5f), Quaternion.identity, Vector3.one);//创建一个-1/2字符宽高偏移矩阵
        float xOnFirstLine = -charXPos * lineSpace + xOffset;
        float yOnFirstLine = -charYPos * textSpace + yOffset;
        // The centre is then placed at its slot: column charXPos steps lineSpace leftward from
        // xOffset, and row charYPos steps textSpace downward from yOffset. Example: lineSpace 20,
        // xOffset 90 and column 1 give x 70.
        Matrix4x4 n = Matrix4x4.TRS(new Vector3(xOnFirstLine, yOnFirstLine, 0), Quaternion.identity, Vector3.one) * m;//再创建一个新矩阵将字符移动到竖排位置

        vertex.position = n.MultiplyPoint(vertex.position);
        vertex1.position = n.MultiplyPoint(vertex1.position);
        vertex2.position = n.MultiplyPoint(vertex2.position);
        vertex3.position = n.MultiplyPoint(vertex3.position);

        if (helper.currentVertCount > (i * 4))//再将设置后的顶点数据回填，以下方法相通
            helper.SetUIVertex(vertex, i * 4);
        if (helper.currentVertCount > (i * 4) + 1)
            helper.SetUIVertex(vertex1, (i * 4) + 1);
        if (helper.currentVertCount > (i * 4) + 2)
            helper.SetUIVertex(vertex2, (i * 4) + 2);
        if (helper.currentVertCount > (i * 4) + 3)
            helper.SetUIVertex(vertex3, (i * 4) + 3);
        //阴影四边形随字符一起移动
        for (int k = (i - quadCount + 1) * 4; k < i * 4 && k < helper.currentVertCount; k++)
        {
            // The shadow vertices just before the glyph's (72 to 103 in the example above) get the
            // same matrix, so the outline keeps its offsets around the moved glyph. Without
            // outline the range is empty.
            helper.PopulateUIVertex(ref vertex, k);
            vertex.position = n.MultiplyPoint(vertex.position);
            helper.SetUIVertex(vertex, k);
        }
    }

    /// <summary>
    /// Shifts the four scratch vertices by the offset, paints them rEffectColor and adds them as
    /// one quad. It then shifts them back and restores their saved colours, so repeated calls do
    /// not add up offsets.
    /// </summary>
    private void ApplyShadowZeroAlloc(ref UIVertex[] m_TempVerts, Color rEffectColor, float rEffectDistanceX, float rEffectDistanceY, VertexHelper rHelper)
    {
        for (int i = 0; i < m_TempVerts.Length; ++i)
        {
            Vector3 pos = m_TempVerts[i].position;
            pos.x += rEffectDistanceX;
            pos.y += rEffectDistanceY;
            m_TempVerts[i].position = pos;
            m_TempColors[i] = m_TempVerts[i].color;
            m_TempVerts[i].color = rEffectColor;
        }
        rHelper.AddUIVertexQuad(m_TempVerts);

        for (int i = 0; i < m_TempVerts.Length; ++i)
        {
            Vector3 pos = m_TempVerts[i].position;
            pos.x -= rEffectDistanceX;
            pos.y -= rEffectDistanceY;
            m_TempVerts[i].color = m_TempColors[i];
            m_TempVerts[i].position = pos;
        }
    }
}
