/*
 * Recycling scroll list: a fixed pool of child RectTransforms, m_Page.x rows by m_Page.y columns,
 * is repositioned over a content rect sized for all data. InitData binds an IList and must run
 * before items are added or removed. Update compares the scroll position with m_PrevPos; once the
 * view has moved far enough, it moves one line of PageScale items to the other end of the pool and
 * raises m_kActiveItem with each item's new data index.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Collections;

public class VirtualListEvent : UnityEvent<GameObject, int> { }

/// <summary>
/// 动态滑动列表
/// </summary>
public partial class VirtualList : MonoBehaviour
{
    [SerializeField]
    private Vector2 m_Page = new Vector2(1, 1);

    public VirtualListEvent m_kActiveItem = new VirtualListEvent();

    public Dictionary<GameObject, int> m_kCurrentActiveIndex = new Dictionary<GameObject, int>();

    [SerializeField]
    private float leftPadding;
    [SerializeField]
    private float rightPadding;
    [SerializeField]
    private float topPadding;
    [SerializeField]
    private float bottomPadding;

    [SerializeField]
    private Direction direction;

    [SerializeField]
    private float cellGapX;
    [SerializeField]
    private float cellGapY;

    /// <summary>
    /// Cell pitch: the first child's size plus the gaps, or 100 by 100 when there are no children.
    /// </summary>
    public Vector2 CellRect
    {
        get
        {
            if (m_Cell == null && transform.childCount > 0)
            {
                m_Cell = transform.GetChild(0).GetComponent<RectTransform>();
            }
            if (m_Cell != null)
            {
                return new Vector2(cellGapX + m_Cell.sizeDelta.x, cellGapY + m_Cell.sizeDelta.y);
            }
            else
            {
                return new Vector2(100, 100);
            }
        }
    }

    public float CellScale
    {
        get
        {
            if (direction == Direction.Horizontal)
            {
                return CellRect.x;
            }
            else
            {
                return CellRect.y;
            }
        }
    }

    public float DirectionPos
    {
        get
        {
            if (direction == Direction.Horizontal)
            {
                return Rect.anchoredPosition.x;
            }
            else
            {
                return Rect.anchoredPosition.y;
            }
        }
    }

    public Vector2 InstantiateSize
    {
        get
        {
            if (m_InstantiateSize == Vector2.zero)
            {
                float x = m_Page.x;
                float y = m_Page.y;
                m_InstantiateSize = new Vector2(x, y);
            }
            return m_InstantiateSize;
        }
    }

    public int PageCount
    {
        get
        {
            return (int)m_Page.x * (int)m_Page.y;
        }
    }

    /// <summary>
    /// Items per line along the scroll axis: rows per column when horizontal, columns per row when
    /// vertical. Update moves this many at a time.
    /// </summary>
    public int PageScale
    {
        get
        {
            if (direction == Direction.Horizontal)
            {
                return (int)m_Page.x;
            }
            return (int)m_Page.y;
        }
    }

    /// <summary>
    /// The first access pins anchors and pivot to the top-left and zeroes the anchored position, so
    /// content coordinates start at the top-left corner.
    /// </summary>
    private RectTransform Rect
    {
        get
        {
            if (m_Rect == null)
            {
                m_Rect = GetComponent<RectTransform>();
                m_Rect.anchorMax = Vector2.up;
                m_Rect.anchorMin = Vector2.up;
                m_Rect.pivot = Vector2.up;
                m_Rect.anchoredPosition = new Vector2(0, 0);
            }
            return m_Rect;
        }
    }

    protected void Awake()
    {
        // Restricts the parent ScrollRect to the list's axis.
        m_ScrollRect = GetComponentInParent<ScrollRect>();
        m_ScrollRect.horizontal = direction == Direction.Horizontal;
        m_ScrollRect.vertical = direction == Direction.Vertical;
    }

    void Start()
    {
    }

    public void InitData(object data)
    {
        m_Datas = data as IList;
        ResetPos();
        ResetBound(getRectByNum(m_Datas.Count));
        // Rebuilds the pool from scratch, then fills the first items with data indices 0 upward.
        ResetInstantiateItem(true);
        if (m_Datas.Count > 0)
        {
            var maxdata = Mathf.Min(m_InstantiateItems.Count, m_Datas.Count);
            for (int i = 0; i < maxdata; i++)
            {
                updateItem(i, m_InstantiateItems[i].gameObject);
            }
        }
    }

    public void AddDataItem(object data)
    {
        m_Datas.Add(data);
        ResetBound(getRectByNum(m_Datas.Count));
        ResetInstantiateItem();
        if (m_Datas.Count <= m_InstantiateItems.Count)
        {
            updateItem(m_Datas.Count - 1, m_InstantiateItems[m_Datas.Count - 1].gameObject);
        }
    }

    public void RemoveDataItem(object data)
    {
        m_Datas.Remove(data);
        ResetBound(getRectByNum(m_Datas.Count));
        ResetInstantiateItem();
        //刷新显示中的项，移除后的数据前移，多出的项隐藏
        for (int i = 0; i < m_InstantiateItems.Count; i++)
        {
            // Rebinds each pooled item starting from the current first index; updateItem hides any
            // item past the new end.
            updateItem(m_CurrentIndex * PageScale + i, m_InstantiateItems[i].gameObject);
        }
    }

    private void ResetPos()
    {
        m_PrevPos = 0f;
        m_CurrentIndex = 0;
    }

    private void ResetInstantiateItem(bool Override = false)
    {
        if (Override)
        {
            m_InstantiateItems.Clear();
        }
        // Children from the current pool size up to InstantiateCount are hidden, and only those
        // with a data index are anchored, placed and added. The pool therefore holds at most the
        // smaller of the data count and InstantiateCount, and existing members are not moved.
        for (int i = m_InstantiateItems.Count; i < InstantiateCount; i++)
        {
            RectTransform rect = transform.GetChild(i).GetComponent<RectTransform>();
            rect.gameObject.SetActive(false);
            if (i < m_Datas.Count)
            {
                rect.anchorMax = Vector2.up;
                rect.anchorMin = Vector2.up;
                rect.pivot = Vector2.up;
                rect.anchoredPosition = getPosByIndex(i);
                m_InstantiateItems.Add(rect);
            }
        }
    }

    /// <summary>
    /// Returns rows in x and columns in y for num items. Example: vertical with m_Page.y 3 and 25
    /// items gives 9 rows by 3 columns.
    /// </summary>
    private Vector2 getRectByNum(int num)
    {
        if (direction == Direction.Horizontal)
        {
            return new Vector2(m_Page.x, Mathf.CeilToInt((float)num / m_Page.x));
        }
        return new Vector2(Mathf.CeilToInt((float)num / m_Page.y), m_Page.y);
    }

    private void ResetBound(Vector2 bound)
    {
        Rect.sizeDelta = new Vector2((bound.y * CellRect.x) + leftPadding + rightPadding, (bound.x * CellRect.y) + bottomPadding + topPadding);
    }

    /// <summary>
    /// The furthest m_PrevPos may travel: the lines beyond the pool times the cell pitch. Example:
    /// vertical, m_Page (4,3), 25 items and 100-unit cells give (9 - 4) * 100 = 500.
    /// </summary>
    public float MaxPrevPos
    {
        get
        {
            float result;
            Vector2 bound = getRectByNum(m_Datas.Count);
            if (direction == Direction.Horizontal)
            {
                result = bound.y - m_Page.y;
            }
            else
            {
                result = bound.x - m_Page.x;
            }
            return result * CellScale;
        }
    }

    /// <summary>
    /// Sign applied to DirectionPos so that scrolling forward makes scale * DirectionPos negative
    /// on both axes, since content moves left when horizontal and up when vertical.
    /// </summary>
    public float scale
    {
        get
        {
            if (direction == Direction.Horizontal)
            {
                return 1;
            }
            return -1;
        }
    }

    void Update()
    {
        if (transform.childCount != InstantiateCount)
        {
            Debug.LogError(string.Format("{0}childCount 必须为 m_Page.x * m_Page.y = {1}", gameObject, InstantiateCount));
            return;
        }
        // The first frame after the child count is correct does no recycling.
        if (isFirst)
        {
            isFirst = false;
            return;
        }
        // Forward shift: once the view is 1.5 cells past m_PrevPos and the end has not been
        // reached, the first line of the pool moves behind the last. With 100-unit cells the first
        // shift happens when the position passes -150.
        while (scale * DirectionPos - m_PrevPos < -CellScale * 1.5f && !(m_PrevPos <= -MaxPrevPos))
        {
            m_PrevPos -= CellScale;
            List<RectTransform> tempItems = m_InstantiateItems.GetRange(0, PageScale);
            m_InstantiateItems.RemoveRange(0, PageScale);
            m_InstantiateItems.AddRange(tempItems);
            for (int i = 0; i < tempItems.Count; i++)
            {
                // Indices follow the old last item. Example: PageScale 3, pool 12 and
                // m_CurrentIndex 0 send the moved items to 12, 13 and 14 before m_CurrentIndex
                // becomes 1.
                moveItemToIndex(m_CurrentIndex * PageScale + m_InstantiateItems.Count + i, tempItems[i]);
            }
            m_CurrentIndex++;
        }

        // Backward shift: when the view comes back within half a cell of m_PrevPos (which after
        // one forward shift is again -150), the last line moves to the front. This stops once
        // m_PrevPos reaches 0.
        while (scale * DirectionPos - m_PrevPos > -CellScale * 0.5f)
        {
            if (Mathf.RoundToInt(m_PrevPos) >= 0)
            {
                break;
            }
            m_PrevPos += CellScale;
            m_CurrentIndex--;
            if (m_CurrentIndex < 0)
            {
                return;
            }
            List<RectTransform> tempItems = m_InstantiateItems.GetRange(m_InstantiateItems.Count - PageScale, PageScale);
            m_InstantiateItems.RemoveRange(m_InstantiateItems.Count - PageScale, PageScale);
            m_InstantiateItems.InsertRange(0, tempItems);
            for (int i = 0; i < tempItems.Count; i++)
            {
                moveItemToIndex(m_CurrentIndex * PageScale + i, tempItems[i]);
            }
        }
    }

    private void moveItemToIndex(int index, RectTransform item)
    {
        item.anchoredPosition = getPosByIndex(index);
        updateItem(index, item.gameObject);
    }

    private Vector2 getPosByIndex(int index)
    {
        if (direction == Direction.Horizontal)
        {
            return new Vector2(Mathf.Floor(index / InstantiateSize.x) * CellRect.x, -(index % InstantiateSize.x * CellRect.y));
        }
        return new Vector2(index % InstantiateSize.y * CellRect.x + leftPadding, -(Mathf.Floor(index / InstantiateSize.y) * CellRect.y) - topPadding);
    }

    private void updateItem(int index, GameObject item)
    {
        // Items past the end of the data are hidden and get no event.
        item.SetActive(index < m_Datas.Count);
        if (item.activeSelf)
        {
            m_kCurrentActiveIndex[item] = index;
            m_kActiveItem.Invoke(item, index);
        }
    }

    private bool isFirst = true;
}
