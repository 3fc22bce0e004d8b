/*
 * Drives screen-adaptation components against a fake screen and checks their results one frame
 * after each is added. SetScreen sets the screen size and a full-screen safe area, so every helper
 * calls it before adding its component. The tests cover four things: camera viewport letterboxing
 * and pillarboxing, the canvas reference width, a canvas scaler that matches in log space, and
 * safe-area insets. They also check a parent that is sized from its child.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScreenTests : EngineTest
{
    /// <summary>
    /// Resets the safe area to the whole screen, so a narrower safe area set by an earlier test
    /// does not carry over. SafeArea narrows it again afterwards.
    /// </summary>
    static void SetScreen(int width, int height)
    {
        Screen.width = width;
        Screen.height = height;
        Screen.safeArea = new Rect(0, 0, width, height);
    }

    Rect CameraRect(int width, int height)
    {
        SetScreen(width, height);
        var go = New("camera");
        var camera = go.AddComponent<Camera>();
        go.AddComponent<CameraAdaper>();
        // One frame lets the adapter run and write camera.rect before it is read.
        Frames(1);
        return camera.rect;
    }

    [Fact]
    public void CameraAdaperLetterboxesANarrowScreen()
    {
        // 1024/768 is 1.333, which is narrower than the 1334/750 lower bound of about 1.779. The
        // expected viewport height is therefore 1.333/1.779 = 0.75, leaving 0.125 bars above and
        // below.
        var rect = CameraRect(1024, 768);

        Assert.Equal(0, rect.x);
        Assert.Equal(0.125f, rect.y, 0.001f);
        Assert.Equal(1, rect.width);
        Assert.Equal(0.75f, rect.height, 0.001f);
    }

    [Fact]
    public void CameraAdaperPillarboxesAWideScreenAndFillsOneBetween()
    {
        // 2400/1000 = 2.4 exceeds 1600/750 = 2.133, so the expected width is 2.133/2.4 = 0.889
        // with 0.0556 on each side. 2000/1000 = 2 lies between the bounds and gets the full
        // viewport.
        var wide = CameraRect(2400, 1000);
        Assert.Equal(0.0556f, wide.x, 0.001f);
        Assert.Equal(0.8889f, wide.width, 0.001f);
        Assert.Equal((0f, 1f), (wide.y, wide.height));

        Assert.Equal(new Rect(0, 0, 1, 1), CameraRect(2000, 1000));
    }

    /// <summary>
    /// Each expected width is 750 times the screen aspect, kept between 1334 and 1600. For example,
    /// 1000 rises to 1334, 1800 falls to 1600 and 1500 stays as it is.
    /// </summary>
    [Theory]
    [InlineData(1024, 768, 1334)]
    [InlineData(2400, 1000, 1600)]
    [InlineData(2000, 1000, 1500)]
    public void TheCanvasWidthFollowsTheAspectBetweenItsBounds(int width, int height, float realWidth)
    {
        SetScreen(width, height);

        Assert.Equal(realWidth, CameraAdaper.RealWidth, 0.01f);
        Assert.Equal(750, CameraAdaper.RealHeight);
    }

    Canvas ScaledCanvas(CanvasScaler.ScreenMatchMode mode, RenderMode renderMode = RenderMode.ScreenSpaceOverlay)
    {
        SetScreen(2668, 750);
        var go = New("canvas");
        var canvas = go.AddComponent<Canvas>();
        canvas.renderMode = renderMode;
        // The pixel rect is smaller than the screen, so the render modes give different factors
        // depending on which size they measure.
        canvas.pixelRect = new Rect(0, 0, 667, 375);
        var scaler = go.AddComponent<CustomCanvasScaler>();
        scaler.uiScaleMode = CanvasScaler.ScaleMode.ScaleWithScreenSize;
        scaler.referenceResolution = new Vector2(1334, 750);
        scaler.screenMatchMode = mode;
        scaler.matchWidthOrHeight = 0.5f;
        scaler.referencePixelsPerUnit = 50;
        Frames(1);
        return canvas;
    }

    [Fact]
    public void CustomCanvasScalerMatchesWidthAndHeightInLogSpace()
    {
        var canvas = ScaledCanvas(CanvasScaler.ScreenMatchMode.MatchWidthOrHeight);

        // Against 1334x750, the 2668x750 screen gives a width ratio of 2 and a height ratio of 1.
        // Halfway between them in log2 space is 2^0.5 = 1.4142.
        Assert.Equal(1.4142f, canvas.scaleFactor, 0.001f);
        Assert.Equal(50, canvas.referencePixelsPerUnit);
    }

    /// <summary>
    /// In overlay mode the screen ratios are 2 and 1: Expand takes the smaller and Shrink the
    /// larger. Camera mode measures the 667x375 pixel rect instead, where both ratios are 0.5.
    /// </summary>
    [Theory]
    [InlineData(CanvasScaler.ScreenMatchMode.Expand, RenderMode.ScreenSpaceOverlay, 1)]
    [InlineData(CanvasScaler.ScreenMatchMode.Shrink, RenderMode.ScreenSpaceOverlay, 2)]
    [InlineData(CanvasScaler.ScreenMatchMode.Shrink, RenderMode.ScreenSpaceCamera, 0.5f)]
    public void TheOtherMatchModesAndCameraModeScaleByTheirSize(CanvasScaler.ScreenMatchMode mode, RenderMode renderMode, float scale)
    {
        Assert.Equal(scale, ScaledCanvas(mode, renderMode).scaleFactor, 0.001f);
    }

    RectTransform SafeArea(bool auto, float scale)
    {
        SetScreen(2000, 1000);
        // This leaves an 80-pixel cutout on each side of the 2000-wide screen.
        Screen.safeArea = new Rect(80, 0, 1840, 1000);
        var adapter = New("safe", typeof(RectTransform)).AddComponent<SafeAreaAdapter>();
        adapter.IsAutoAdapte = auto;
        adapter.m_kScale = scale;
        Frames(1);
        return (RectTransform)adapter.transform;
    }

    /// <summary>
    /// Both expected insets equal 0.75 times an input: 80 pixels with auto on, and m_kScale 40 with
    /// auto off. 0.75 is also 1500/2000, the canvas width over the screen width.
    /// </summary>
    [Theory]
    [InlineData(true, 0, 60)]
    [InlineData(false, 40, 30)]
    public void SafeAreaAdapterInsetsBothSidesAlike(bool auto, float scale, float inset)
    {
        var rect = SafeArea(auto, scale);

        Assert.Equal(new Vector2(inset, 0), rect.offsetMin);
        Assert.Equal(new Vector2(-inset, 0), rect.offsetMax);
    }

    [Fact]
    public void ChildScaleAdaptSizesTheParentToItsFirstChild()
    {
        var parent = (RectTransform)New("parent", typeof(RectTransform)).transform;
        parent.pivot = new Vector2(0, 1);
        var child = (RectTransform)New("child", typeof(RectTransform)).transform;
        child.SetParent(parent);
        child.sizeDelta = new Vector2(200, 50);
        // The expected parent size is the child's size plus DeltaSize, and the child takes the
        // parent's top-left pivot.
        parent.gameObject.AddComponent<ChildScaleAdapt>().DeltaSize = new Vector2(20, 10);
        Frames(1);

        Assert.Equal(new Vector2(220, 60), parent.sizeDelta);
        Assert.Equal(new Vector2(0, 1), child.pivot);
        // A change to the child after the first frame must be followed on the next frame.
        child.sizeDelta = new Vector2(300, 80);
        Frames(1);
        Assert.Equal(new Vector2(320, 90), parent.sizeDelta);
    }

    [Fact]
    public void ChildScaleAdaptWithoutAChildAtStartNeverResizes()
    {
        var parent = (RectTransform)New("parent", typeof(RectTransform)).transform;
        parent.gameObject.AddComponent<ChildScaleAdapt>().DeltaSize = new Vector2(20, 10);
        Frames(1);
        // The child arrives only after the first frame, so the parent keeps the default 100x100
        // size delta.
        New("child", typeof(RectTransform)).transform.SetParent(parent);
        Frames(1);

        Assert.Equal(new Vector2(100, 100), parent.sizeDelta);
    }
}
