/*
 * Tests UI components through EngineTest. Each object tree is built inactive, its children and
 * serialized fields are set, and it is then activated so the components start with those values.
 * Frames then drive their updates. VirtualList tests record the data indices raised by
 * m_kActiveItem, and SubScrollRect tests simulate a drag and check where the position eases to.
 */
using System.Collections.Generic;
using System.Linq;
using Spine.Unity;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ComponentTests : EngineTest
{
    /// <summary>
    /// Data indices passed to the m_kActiveItem listener, in the order raised. Tests clear it
    /// before each step they check.
    /// </summary>
    readonly List<int> m_Raised = new List<int>();

    // A list of 100x50 cells under a scroll view, set up as the scene loader would.
    VirtualList List(int direction, Vector2 page, int children)
    {
        var scroll = New("scroll").AddComponent<ScrollRect>();
        var go = New("list", typeof(RectTransform));
        // Unity defers Awake and OnEnable on an inactive object, so VirtualList sees its cells,
        // m_Page and direction only when go is activated.
        go.SetActive(false);
        go.transform.SetParent(scroll.transform);
        for (int i = 0; i < children; i++)
        {
            var cell = New("cell" + i, typeof(RectTransform));
            ((RectTransform)cell.transform).sizeDelta = new Vector2(100, 50);
            cell.transform.SetParent(go.transform);
        }
        var list = go.AddComponent<VirtualList>();
        SetField(list, "m_Page", page);
        // Direction 1 lays the list out vertically and 0 horizontally, as the ScrollRect's
        // horizontal flag in the tests shows.
        SetField(list, "direction", direction);
        go.SetActive(true);
        list.m_kActiveItem.AddListener((item, index) => m_Raised.Add(index));
        return list;
    }

    static Vector2 Position(VirtualList list, int child)
    {
        return ((RectTransform)list.transform.GetChild(child)).anchoredPosition;
    }

    static RectTransform Content(VirtualList list)
    {
        return (RectTransform)list.transform;
    }

    [Fact]
    public void VirtualListRecyclesItsCellsAsTheContentScrolls()
    {
        var list = List(1, new Vector2(6, 1), 6);
        list.InitData(Enumerable.Range(0, 20).ToList());

        Assert.False(list.GetComponentInParent<ScrollRect>().horizontal);
        // 20 items 50 high make the content 1000 high and 100 wide. The six cells get indices 0 to
        // 5, with cell 5 at y = -5 × 50 = -250.
        Assert.Equal(new Vector2(100, 1000), Content(list).sizeDelta);
        Assert.Equal(Enumerable.Range(0, 6), m_Raised);
        Assert.Equal(new Vector2(0, -250), Position(list, 5));

        m_Raised.Clear();
        // Scrolling 200 recycles cells: child 2, which first showed index 2, is reused for index 8
        // at y = -8 × 50 = -400.
        Content(list).anchoredPosition = new Vector2(0, 200);
        Frames(3);
        Assert.Equal(new[] { 6, 7, 8 }, m_Raised);
        Assert.Equal(new Vector2(0, -400), Position(list, 2));
        Assert.Equal(8, list.m_kCurrentActiveIndex[list.transform.GetChild(2).gameObject]);

        m_Raised.Clear();
        Content(list).anchoredPosition = Vector2.zero;
        Frames(1);
        // Scrolling back raises the earlier indices in reverse order.
        Assert.Equal(new[] { 2, 1, 0 }, m_Raised);
        Assert.Equal(new Vector2(0, 0), Position(list, 0));
    }

    [Fact]
    public void AddingAndRemovingDataResizesTheContent()
    {
        var list = List(1, new Vector2(6, 1), 6);
        var data = new List<string> { "a", "b" };
        list.InitData(data);
        list.AddDataItem("c");

        // Three items make the content 150 high. Removing "a" shrinks it to 100 and also removes
        // "a" from the list passed to InitData.
        Assert.Equal(new Vector2(100, 150), Content(list).sizeDelta);
        Assert.Equal(new[] { 0, 1, 2 }, m_Raised);
        Assert.True(list.transform.GetChild(2).gameObject.activeSelf);
        m_Raised.Clear();
        list.RemoveDataItem("a");
        Assert.Equal(new Vector2(100, 100), Content(list).sizeDelta);
        Assert.Equal(new[] { "b", "c" }, data);
        // The shown cells move up to the data left and the last one hides.
        Assert.Equal(new[] { 0, 1 }, m_Raised);
        Assert.False(list.transform.GetChild(2).gameObject.activeSelf);
    }

    [Fact]
    public void SpareCellsStayInactive()
    {
        var list = List(1, new Vector2(6, 1), 6);
        list.InitData(new List<int> { 1, 2, 3 });

        Assert.Equal(new[] { true, true, true, false, false, false }, Enumerable.Range(0, 6).Select(i => list.transform.GetChild(i).gameObject.activeSelf));
    }

    [Fact]
    public void AWrongChildCountIsLoggedAndNothingMoves()
    {
        var list = List(1, new Vector2(6, 1), 6);
        list.InitData(Enumerable.Range(0, 20).ToList());
        // A seventh child breaks the rule that the child count equals m_Page.x × m_Page.y, which
        // is 6 here. The list logs it and raises nothing after the scroll.
        New("extra", typeof(RectTransform)).transform.SetParent(list.transform);
        m_Raised.Clear();
        Content(list).anchoredPosition = new Vector2(0, 200);

        using (var log = new ConsoleCapture())
        {
            Frames(3);
            Assert.Contains("childCount 必须为 m_Page.x * m_Page.y = 6", log.ToString());
        }
        Assert.Empty(m_Raised);
    }

    [Fact]
    public void AHorizontalListLaysOutColumnByColumn()
    {
        var list = List(0, new Vector2(2, 3), 6);
        list.InitData(Enumerable.Range(0, 10).ToList());

        Assert.True(list.GetComponentInParent<ScrollRect>().horizontal);
        // Two cells per column: 10 items make 5 columns of 100 (500 wide) and 2 rows of 50 (100
        // high). Children fill down a column before moving right.
        Assert.Equal(new Vector2(500, 100), Content(list).sizeDelta);
        Assert.Equal(new[] { new Vector2(0, 0), new Vector2(0, -50), new Vector2(100, 0), new Vector2(100, -50) }, Enumerable.Range(0, 4).Select(i => Position(list, i)));
    }

    SubScrollRect Pages(int count)
    {
        var scroll = New("pages").AddComponent<SubScrollRect>();
        scroll.content = (RectTransform)New("content", typeof(RectTransform)).transform;
        for (int i = 0; i < count; i++)
            New("page" + i, typeof(RectTransform)).transform.SetParent(scroll.content);
        return scroll;
    }

    /// <summary>
    /// A begin-set-end sequence stands for a whole drag released at the given normalized position.
    /// </summary>
    static void Drag(SubScrollRect scroll, float to)
    {
        scroll.OnBeginDrag(new PointerEventData(null));
        scroll.horizontalNormalizedPosition = to;
        scroll.OnEndDrag(new PointerEventData(null));
    }

    [Theory]
    [InlineData(0.1f, 0.25f)]
    [InlineData(0.03f, 0)]
    public void SubScrollRectEasesToTheNextPageOrBack(float dragTo, float page)
    {
        // Five pages put stops at 0, 0.25, 0.5, 0.75 and 1.
        var scroll = Pages(5);
        Drag(scroll, dragTo);
        // 5 units a second: 0.02 a frame.
        Frames(1, 0.004f);

        var moved = scroll.horizontalNormalizedPosition;
        Assert.True(moved != page && System.Math.Abs(moved - page) < System.Math.Abs(dragTo - page));
        // From 0.1, the first frame reaches 0.12, and ten more frames give 0.2, enough to cover
        // the 0.13 left to 0.25.
        Frames(10, 0.004f);
        Assert.Equal(page, scroll.horizontalNormalizedPosition);
    }

    [Fact]
    public void SubScrollRectWithOnePageSnapsBackAtOnce()
    {
        var scroll = Pages(1);
        Drag(scroll, 0.5f);

        // With one page the position returns to 0 without any frame.
        Assert.Equal(0, scroll.horizontalNormalizedPosition);
    }

    [Fact]
    public void ResetTargetPosSendsItBackToTheFirstPage()
    {
        var scroll = Pages(5);
        Drag(scroll, 0.1f);
        Frames(10, 0.02f);
        scroll.ResetTargetPos();
        Frames(10, 0.02f);

        Assert.Equal(0, scroll.horizontalNormalizedPosition);
    }

    [Fact]
    public void CustomSliderPassesItsValueOnPointerUp()
    {
        var slider = New("slider").AddComponent<CustomSlider>();
        float received = -1;
        slider.m_kOnPointerUp.AddListener(value => received = value);
        slider.value = 0.7f;
        slider.OnPointerUp(new PointerEventData(null));

        Assert.Equal(0.7f, received);
    }

    [Fact]
    public void ChooseSourceImageComponentSetsTheSpriteAtAnIndexInTheList()
    {
        var chooser = New("chooser").AddComponent<ChooseSourceImageComponent>();
        chooser.SouceSpriteList = new List<Sprite> { new Sprite { name = "a" }, new Sprite { name = "b" } };
        var image = New("image").AddComponent<Image>();

        chooser.ChooseImageSourceSprite(image, 1);
        Assert.Equal("b", image.sprite.name);
        // Index 2 is past the two sprites, so the image keeps "b".
        chooser.ChooseImageSourceSprite(image, 2);
        Assert.Equal("b", image.sprite.name);
    }

    /// <summary>
    /// Reset and EndObject are set while the object is inactive, so the component reads them when
    /// enabled.
    /// </summary>
    LineRenderer Line(bool reset)
    {
        var go = New("line");
        go.SetActive(false);
        var line = go.AddComponent<LineRenderer>();
        var render = go.AddComponent<CustomLineRender>();
        render.Reset = reset;
        render.EndObject = New("end");
        render.EndObject.transform.localPosition = new Vector3(300, 0, 0);
        go.SetActive(true);
        return line;
    }

    [Fact]
    public void CustomLineRenderDrawsACurveToTheEndObject()
    {
        var line = Line(false);

        // The line has 11 points from the origin to (300, 0, 0), and the middle point, index 5, is
        // raised to y 22.5.
        Assert.Equal(11, line.positionCount);
        Assert.Equal(Vector3.zero, line.GetPosition(0));
        Assert.Equal(new Vector3(150, 22.5f, 0), line.GetPosition(5));
        Assert.Equal(new Vector3(300, 0, 0), line.GetPosition(10));
    }

    [Fact]
    public void CustomLineRenderResetsAndFollowsTheEndObject()
    {
        var line = Line(true);
        var end = line.GetComponent<CustomLineRender>().EndObject.transform;

        // With Reset set, the end object starts at the origin. After a frame, the last point
        // follows it to its new position.
        Assert.Equal(Vector3.zero, end.localPosition);
        Assert.Equal(Vector3.zero, line.GetPosition(10));
        end.localPosition = new Vector3(0, 100, 0);
        Frames(1);
        Assert.Equal(new Vector3(0, 100, 0), line.GetPosition(10));
    }

    [Fact]
    public void ReferenceCollectorKeepsTheFirstObjectOfAKey()
    {
        var collector = New("collector").AddComponent<ReferenceCollector>();
        var (first, second) = (New("first"), New("second"));
        collector.data.Add(new ReferenceCollectorData { key = "panel", gameObject = first });
        collector.data.Add(new ReferenceCollectorData { key = "panel", gameObject = second });
        // Builds the lookup as Unity's deserialization callback would. The second "panel" entry
        // does not replace the first.
        collector.OnAfterDeserialize();

        Assert.Same(first, collector.Get("panel"));
        Assert.Null(collector.Get("missing"));
    }

    [Fact]
    public void PolygonImageEdgeCapsWeightsAtOne()
    {
        var edge = new PolygonImageEdge();
        Assert.Equal(0, edge.EdgeCount);
        SetField(edge, "m_Weights", new List<float> { 0, 0, 0, 0 });
        // Weights are capped from above only: 2 becomes 1 while -1 is kept.
        edge.RefreshWeights(0.5f, 2, 1, -1);

        Assert.Equal(new[] { 0.5f, 1, 1, -1 }, edge.Weights);
        Assert.Equal(4, edge.EdgeCount);
    }

    [Fact]
    public void AutoPlaySpineWhenActivePlaysTheStartingAnimationOnEachEnable()
    {
        var go = New("spine");
        var skeleton = go.AddComponent<SkeletonGraphic>();
        skeleton.startingAnimation = "idle";
        // Adding the component plays startingAnimation, not looping, on track 0. Disabling and
        // enabling the object plays it again over "run".
        go.AddComponent<AutoPlaySpineWhenActive>();

        Assert.Equal(("idle", false), (skeleton.AnimationState.GetCurrent(0).Animation.Name, skeleton.AnimationState.GetCurrent(0).Loop));
        skeleton.AnimationState.SetAnimation(0, "run", true);
        go.SetActive(false);
        go.SetActive(true);
        Assert.Equal(("idle", false), (skeleton.AnimationState.GetCurrent(0).Animation.Name, skeleton.AnimationState.GetCurrent(0).Loop));
    }
}
