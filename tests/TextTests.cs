/*
 * Checks two text components by rebuilding their meshes and reading the vertices back, with layout
 * numbers following the glyph rule in the class summary. ChatText turns href tags into coloured
 * names with clickable boxes and reports clicks through onHrefClick. It also turns quad tags into
 * pooled child Images placed over a collapsed glyph, and its width follows the text up to a target
 * width. OutLineText repeats each glyph's four vertices nine times for an outline, lays out
 * vertical text in columns, and draws nothing without a font.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Glyphs of font size 20 advance 10; a rect's local space is centred on its pivot.
/// </summary>
public class TextTests : EngineTest
{
    /// <summary>
    /// Set by the onHrefClick callback. Click clears it first, so a click that hits no link yields
    /// null.
    /// </summary>
    ChatText.HyperlinkInfo m_Clicked;

    ChatText Chat(float targetWidth = 1250)
    {
        var chat = New("chat").AddComponent<ChatText>();
        chat.font = new Font();
        chat.fontSize = 20;
        chat.m_kTargetWidth = targetWidth;
        chat.onHrefClick = link => m_Clicked = link;
        return chat;
    }

    ChatText.HyperlinkInfo Click(ChatText chat, float x, float y)
    {
        m_Clicked = null;
        // The position is given in the rect's local coordinates, the same space as the link boxes.
        chat.OnPointerClick(new PointerEventData(null) { position = new Vector2(x, y) });
        return m_Clicked;
    }

    static List<UIVertex> Vertices(Graphic graphic)
    {
        // Each glyph is four vertices in a row, so glyph n starts at vertex 4n.
        var mesh = graphic.Rebuild();
        var vertex = new UIVertex();
        var vertices = new List<UIVertex>();
        for (int i = 0; i < mesh.currentVertCount; i++)
        {
            mesh.PopulateUIVertex(ref vertex, i);
            vertices.Add(vertex);
        }
        return vertices;
    }

    static Vector2 Centre(List<UIVertex> vertices, int glyph)
    {
        // Vertices 0 and 2 of a glyph are opposite corners, so their midpoint is the glyph's
        // centre.
        return Vector3.Lerp(vertices[glyph * 4].position, vertices[glyph * 4 + 2].position, 0.5f);
    }

    [Fact]
    public void ChatTextShowsALinkByNameAndAClickOnItCallsBack()
    {
        var chat = Chat();
        chat.text = "hi <href data=\"name=go color=#ff0000\" /> there";
        chat.Rebuild();

        // The tag is replaced by its name wrapped in its colour, and chat.text itself holds the
        // rewritten string.
        Assert.Equal("hi <color=#ff0000>go</color> there", chat.text);
        // "hi go there" is 110 wide, so "go" spans x -25..-5 and y 30..50.
        Assert.Equal("\"name=go color=#ff0000\"", Click(chat, -15, 40).m_kData);
        // x 20 lands on the h of "there", which is outside any box.
        Assert.Null(Click(chat, 20, 40));
    }

    [Theory]
    [InlineData("name=go color=#00ff00", "hi <color=#00ff00>go</color> there")]
    [InlineData("name=go", "hi go there")]
    public void ALinkBoxCoversTheGlyphsOfItsName(string data, string shown)
    {
        var chat = Chat();
        chat.text = "hi <href data=\"" + data + "\" /> there";
        chat.Rebuild();

        Assert.Equal(shown, chat.text);
        // Boxes include their lower-left edges and exclude their upper-right ones. So (-25, 30)
        // and (-5.5, 49.5) hit, while x -5 and x -26 miss.
        Assert.Equal(new Rect(-25, 30, 20, 20), Click(chat, -25, 30).boxes.Single());
        Assert.NotNull(Click(chat, -5.5f, 49.5f));
        Assert.Null(Click(chat, -5, 40));
        Assert.Null(Click(chat, -26, 40));
    }

    [Fact]
    public void ALinkThatWrapsGetsABoxOnEachLine()
    {
        // 50 wide: "abc g" | "olden" | " x"
        var chat = Chat(50);
        chat.text = "abc <href data=\"name=golden\" /> x";
        chat.Rebuild();

        // Line one ends with g at x 15..25. Line two, one row lower at y 10..30, is all of
        // "olden".
        var link = Click(chat, 20, 40);
        Assert.Equal(new[] { new Rect(15, 30, 10, 20), new Rect(-25, 10, 50, 20) }, link.boxes);
        // Both boxes belong to a single link object.
        Assert.Same(link, Click(chat, -20, 20));
        // (-20, 40) is the a on line one, outside the link.
        Assert.Null(Click(chat, -20, 40));
    }

    [Theory]
    [InlineData(1250, 110)]
    [InlineData(60, 60)]
    [InlineData(0, 100)]
    public void TheWidthFollowsTheTextUpToTheTargetWidth(float targetWidth, float width)
    {
        var chat = Chat(targetWidth);
        chat.text = "hi there go";

        // Setting the text alone resizes the rect. 110 is the 11 glyphs of the text, a target of
        // 60 caps it, and a target of 0 leaves the default width of 100.
        Assert.Equal(width, chat.RectTrans.sizeDelta.x);
    }

    [Fact]
    public void AQuadShowsItsSpriteOverTheCollapsedGlyphAndItsImageIsReused()
    {
        var chat = Chat();
        // Sprites are looked up by name through this callback.
        chat.onGetSprite = name => new Sprite { name = name };
        chat.text = "a<quad name=smile size=30 width=1 />b";
        var vertices = Vertices(chat);

        var image = chat.transform.GetChild(0).GetComponent<Image>();
        Assert.Equal(1, chat.transform.childCount);
        Assert.Equal("smile", image.sprite.name);
        Assert.True(image.enabled);
        // The size comes from size=30. The anchored position below is the glyph's bottom-left
        // corner plus half that size on each axis.
        Assert.Equal(new Vector2(30, 30), image.rectTransform.sizeDelta);
        // "aPb" is 30 wide: the quad's glyph is x -5..5, y 30..50, so its bottom-left is (-5, 30).
        Assert.Equal(new Vector2(10, 45), image.rectTransform.anchoredPosition);
        // The quad's own four vertices collapse to its top-left corner, so nothing is drawn for
        // it, and the next glyph b starts at x 5.
        Assert.All(vertices.Skip(4).Take(4), v => Assert.Equal(new Vector3(-5, 50, 0), v.position));
        Assert.Equal(new Vector3(5, 50, 0), vertices[8].position);

        // Text without quads keeps the image but disables it. The next quad reuses and resizes
        // that image instead of adding a child.
        chat.text = "no quads";
        Assert.False(image.enabled);
        chat.text = "<quad name=smile size=20 width=1 />";
        Assert.Equal(1, chat.transform.childCount);
        Assert.True(image.enabled);
        Assert.Equal(new Vector2(20, 20), image.rectTransform.sizeDelta);

        // A destroyed image drops out of the pool and a new one takes its place.
        Object.Destroy(image.gameObject);
        chat.text = "<quad name=smile size=20 width=1 />";
        Assert.Equal(1, chat.transform.childCount);
        Assert.NotSame(image, chat.transform.GetChild(0).GetComponent<Image>());
    }

    [Theory]
    [InlineData("12.5", 12.5f)]
    [InlineData("50%", 10f)]
    public void AQuadSizeIsReadWithAPointInAnyCultureOrAsAPercentOfTheFontSize(string size, float pixels)
    {
        var culture = CultureInfo.CurrentCulture;
        // A comma decimal separator means the point in 12.5 is read correctly only if parsing does
        // not follow the current culture.
        var comma = (CultureInfo)CultureInfo.InvariantCulture.Clone();
        comma.NumberFormat.NumberDecimalSeparator = ",";
        CultureInfo.CurrentCulture = comma;
        try
        {
            var chat = Chat();
            // 50% of font size 20 is 10 pixels.
            chat.text = "a<quad name=smile size=" + size + " width=1 />";

            Assert.Equal(new Vector2(pixels, pixels), chat.transform.GetChild(0).GetComponent<Image>().rectTransform.sizeDelta);
        }
        finally
        {
            // CurrentCulture belongs to the thread, so it is restored here to keep it from leaking
            // into later tests.
            CultureInfo.CurrentCulture = culture;
        }
    }

    OutLineText Outlined(string text)
    {
        var label = New("label").AddComponent<OutLineText>();
        label.font = new Font();
        label.fontSize = 20;
        label.rectTransform.sizeDelta = new Vector2(200, 300);
        label.text = text;
        return label;
    }

    [Fact]
    public void OutLineTextDrawsEightShiftedCopiesUnderEachGlyph()
    {
        var label = Outlined("a<color=#00ff00>b</color>");
        label.m_OutLineColor = new Color(1, 0, 0);
        label.m_OutLineOffsetX = 2;
        label.m_OutLineOffsetY = 1;
        var plain = Vertices(label);
        // The same label is rebuilt with the outline on, so both vertex lists share the same glyph
        // positions.
        label.m_OutLine = true;
        var outlined = Vertices(label);

        Assert.Equal(8, plain.Count);
        Assert.Equal(2 * 9 * 4, outlined.Count);
        // These are the eight outline shifts in emitted order, followed by the unshifted original
        // as the ninth copy.
        var shifts = new[] { (2, 1), (2, -1), (-2, 1), (-2, -1), (2, 0), (0, 1), (-2, 0), (0, -1), (0, 0) };
        for (int glyph = 0; glyph < 2; glyph++)
        {
            for (int copy = 0; copy < 9; copy++)
            {
                for (int corner = 0; corner < 4; corner++)
                {
                    var vertex = outlined[(glyph * 9 + copy) * 4 + corner];
                    var original = plain[glyph * 4 + corner].position;
                    Assert.Equal(original + new Vector3(shifts[copy].Item1, shifts[copy].Item2, 0), vertex.position);
                    // Outline copies take the outline colour, while the ninth copy keeps each
                    // vertex's own colour.
                    Assert.Equal(copy < 8 ? (Color32)label.m_OutLineColor : plain[glyph * 4 + corner].color, vertex.color);
                }
            }
        }
        // b keeps the green from its colour tag.
        Assert.Equal(new Color32(0, 255, 0, 255), plain[4].color);
    }

    [Fact]
    public void AnOutlineUnderAPixelPerfectCanvasIsDrawnOnTheRoundedGlyphs()
    {
        var canvas = New("canvas").AddComponent<Canvas>();
        canvas.pixelPerfect = true;
        // 201 wide, so the first glyph starts at x = -100.5.
        var label = Outlined("ab");
        label.rectTransform.sizeDelta = new Vector2(201, 300);
        label.transform.SetParent(canvas.transform);
        var plain = Vertices(label);
        label.m_OutLine = true;
        var outlined = Vertices(label);

        // Pixel-perfect snapping moves -100.5 to -100.
        Assert.Equal(-100, plain[0].position.x);
        Assert.Equal(2 * 9 * 4, outlined.Count);
        // The ninth, unshifted copy of every glyph matches the snapped plain vertices, so the
        // outline is built from the snapped glyphs.
        Assert.Equal(plain.Select(v => v.position), outlined.Where((v, i) => i / 4 % 9 == 8).Select(v => v.position));
    }

    [Fact]
    public void VerticalTextStacksEachLineInAColumnFromTheTopRight()
    {
        var label = Outlined("ab\ncd");
        label.IsVirtical = true;
        // Glyph 2 is the newline, so c and d are glyphs 3 and 4.
        var vertices = Vertices(label);

        // Columns start at (200 - 20) / 2 = 90 and go left by 20; rows start at 140 and go down.
        Assert.Equal(new Vector2(90, 140), Centre(vertices, 0));
        Assert.Equal(new Vector2(90, 120), Centre(vertices, 1));
        Assert.Equal(new Vector2(70, 140), Centre(vertices, 3));
        Assert.Equal(new Vector2(70, 120), Centre(vertices, 4));
    }

    [Fact]
    public void VerticalTextMovesEachOutlineWithItsGlyph()
    {
        var label = Outlined("ab\ncd");
        label.IsVirtical = true;
        label.m_OutLine = true;
        label.m_OutLineOffsetX = 2;
        label.m_OutLineOffsetY = 1;
        var vertices = Vertices(label);

        // With nine copies per glyph, the original of glyph n is copy 9n+8: glyph 0 at 8 and d at
        // 44. Copy 36 is d's first shift, (2, 1).
        Assert.Equal(new Vector2(90, 140), Centre(vertices, 8));
        Assert.Equal(new Vector2(70, 120), Centre(vertices, 4 * 9 + 8));
        Assert.Equal(new Vector2(72, 121), Centre(vertices, 4 * 9));
    }

    [Fact]
    public void WithoutAFontNothingIsDrawn()
    {
        var label = Outlined("ab");
        label.font = null;

        // Without a font the mesh is empty.
        Assert.Empty(Vertices(label));
    }
}
