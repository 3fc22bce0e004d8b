// Stand-in for Unity's UI package (UnityEngine.UI, .EventSystems, .Events) and the UI types of
// UnityEngine. Not Unity: only the members this project calls, with Unity's meaning. Nothing is
// drawn; Graphic.Rebuild lets the host run the mesh generation a canvas update would run.
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public class Sprite : Object { }

    public struct UIVertex
    {
        public Vector3 position;
        public Color32 color;
        public Vector4 uv1;
    }

    public static class RectTransformUtility
    {
        // No canvas transform here: a screen point is offset by the rect's position alone.
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            localPoint = screenPoint;
            for (Transform t = rect; t != null; t = t.parent)
                localPoint -= (Vector2)t.localPosition;
            // Returns true every time and ignores cam; Unity returns false when the point cannot
            // be projected onto the plane of the rect.
            return true;
        }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    public class UnityEvent<T0>
    {
        readonly List<UnityAction<T0>> m_Calls = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call) { m_Calls.Add(call); }
        public void RemoveListener(UnityAction<T0> call) { m_Calls.Remove(call); }

        public void Invoke(T0 arg0)
        {
            foreach (var call in m_Calls.ToArray())
                call(arg0);
        }
    }

    public class UnityEvent<T0, T1>
    {
        readonly List<UnityAction<T0, T1>> m_Calls = new List<UnityAction<T0, T1>>();

        public void AddListener(UnityAction<T0, T1> call) { m_Calls.Add(call); }
        public void RemoveListener(UnityAction<T0, T1> call) { m_Calls.Remove(call); }

        public void Invoke(T0 arg0, T1 arg1)
        {
            foreach (var call in m_Calls.ToArray())
                call(arg0, arg1);
        }
    }
}

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler { }

    public interface IPointerClickHandler : IEventSystemHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }

    public interface IPointerUpHandler : IEventSystemHandler
    {
        void OnPointerUp(PointerEventData eventData);
    }

    public interface IBeginDragHandler : IEventSystemHandler
    {
        void OnBeginDrag(PointerEventData eventData);
    }

    public interface IEndDragHandler : IEventSystemHandler
    {
        void OnEndDrag(PointerEventData eventData);
    }

    public abstract class UIBehaviour : MonoBehaviour
    {
        protected virtual void Awake() { }
        protected virtual void OnEnable() { }
        protected virtual void Start() { }
        public virtual bool IsActive() { return isActiveAndEnabled; }
    }

    public class EventSystem : UIBehaviour { }

    public class PointerEventData
    {
        public PointerEventData(EventSystem eventSystem) { }

        public Vector2 position { get; set; }
        public Camera pressEventCamera { get; set; }
    }
}

namespace UnityEngine.UI
{
    public class VertexHelper
    {
        readonly List<UIVertex> m_Vertices = new List<UIVertex>();

        public int currentVertCount { get { return m_Vertices.Count; } }

        public void Clear() { m_Vertices.Clear(); }
        public void PopulateUIVertex(ref UIVertex vertex, int i) { vertex = m_Vertices[i]; }
        public void SetUIVertex(UIVertex vertex, int i) { m_Vertices[i] = vertex; }
        /// <summary>
        /// Every element of the array is added, and no triangle indices; Unity adds the first four
        /// vertices and two triangles.
        /// </summary>
        public void AddUIVertexQuad(UIVertex[] verts) { m_Vertices.AddRange(verts); }
    }

    public abstract class Graphic : UIBehaviour
    {
        public virtual Color color { get; set; } = Color.white;
        public bool raycastTarget { get; set; } = true;
        public RectTransform rectTransform { get { return transform as RectTransform; } }

        // Unity queues the graphic for the canvas rebuild; here the host calls Rebuild.
        public virtual void SetAllDirty() { SetVerticesDirty(); }
        public virtual void SetVerticesDirty() { }

        // Rounds to whole pixels under a pixel-perfect canvas, whose scale this stand-in takes as 1.
        public Vector2 PixelAdjustPoint(Vector2 point)
        {
            // The render mode is not checked, so a pixel-perfect world-space canvas rounds too,
            // where Unity returns the point unchanged.
            var canvas = GetComponentInParent<Canvas>();
            return canvas != null && canvas.pixelPerfect ? new Vector2(Mathf.Round(point.x), Mathf.Round(point.y)) : point;
        }

        protected virtual void OnPopulateMesh(VertexHelper vh) { vh.Clear(); }

        /// <summary>
        /// Stand-in only: runs the mesh generation of a canvas update and returns the vertices.
        /// </summary>
        public VertexHelper Rebuild()
        {
            var vh = new VertexHelper();
            OnPopulateMesh(vh);
            return vh;
        }
    }

    public abstract class MaskableGraphic : Graphic { }

    public class Image : MaskableGraphic
    {
        public Sprite sprite { get; set; }
    }

    public static class DefaultControls
    {
        public struct Resources { }

        public static GameObject CreateImage(Resources resources)
        {
            var go = new GameObject("Image", typeof(RectTransform));
            go.AddComponent<Image>();
            return go;
        }
    }

    public class ScrollRect : UIBehaviour, IBeginDragHandler, IEndDragHandler
    {
        public RectTransform content { get; set; }
        public bool horizontal { get; set; } = true;
        public bool vertical { get; set; } = true;
        // Unity derives it from the content's place in the viewport; here it is kept as set.
        public float horizontalNormalizedPosition { get; set; }

        /// <summary>
        /// Both handlers do nothing; Unity's start and stop dragging the content.
        /// </summary>
        public virtual void OnBeginDrag(PointerEventData eventData) { }
        public virtual void OnEndDrag(PointerEventData eventData) { }
    }

    public class Selectable : UIBehaviour, IPointerUpHandler
    {
        public virtual void OnPointerUp(PointerEventData eventData) { }
    }

    public class Slider : Selectable
    {
        /// <summary>
        /// A plain property; Unity's setter clamps to the slider's range and raises onValueChanged.
        /// </summary>
        public virtual float value { get; set; }
    }

    public class CanvasScaler : UIBehaviour
    {
        public enum ScaleMode { ConstantPixelSize, ScaleWithScreenSize, ConstantPhysicalSize }
        public enum ScreenMatchMode { MatchWidthOrHeight = 0, Expand = 1, Shrink = 2 }

        protected ScaleMode m_UiScaleMode = ScaleMode.ConstantPixelSize;
        protected float m_ReferencePixelsPerUnit = 100;
        protected Vector2 m_ReferenceResolution = new Vector2(800, 600);
        protected ScreenMatchMode m_ScreenMatchMode = ScreenMatchMode.MatchWidthOrHeight;
        protected float m_MatchWidthOrHeight = 0;
        Canvas m_Canvas;

        public ScaleMode uiScaleMode { get { return m_UiScaleMode; } set { m_UiScaleMode = value; } }
        public float referencePixelsPerUnit { get { return m_ReferencePixelsPerUnit; } set { m_ReferencePixelsPerUnit = value; } }
        public Vector2 referenceResolution { get { return m_ReferenceResolution; } set { m_ReferenceResolution = value; } }
        public ScreenMatchMode screenMatchMode { get { return m_ScreenMatchMode; } set { m_ScreenMatchMode = value; } }
        public float matchWidthOrHeight { get { return m_MatchWidthOrHeight; } set { m_MatchWidthOrHeight = value; } }

        protected override void OnEnable()
        {
            m_Canvas = GetComponent<Canvas>();
            Handle();
        }

        protected virtual void Update() { Handle(); }

        protected virtual void Handle()
        {
            if (m_Canvas != null && m_UiScaleMode == ScaleMode.ScaleWithScreenSize)
                HandleScaleWithScreenSize();
        }

        /// <summary>
        /// Empty here, so the canvas keeps its scale factor unless a subclass sets it; Unity
        /// computes it from the screen size, the reference resolution and the match mode.
        /// </summary>
        protected virtual void HandleScaleWithScreenSize() { }

        protected void SetScaleFactor(float scaleFactor) { m_Canvas.scaleFactor = scaleFactor; }
        protected void SetReferencePixelsPerUnit(float referencePixelsPerUnit) { m_Canvas.referencePixelsPerUnit = referencePixelsPerUnit; }
    }
}
