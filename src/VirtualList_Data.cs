/*
 * Private state of VirtualList: m_InstantiateItems holds the pool in on-screen order,
 * m_CurrentIndex is the first pooled line, and m_PrevPos is that line's scroll offset.
 * InstantiateCount is the pool size that the child count must match.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Collections;

public partial class VirtualList
{
    private enum Direction
    {
        Horizontal,
        Vertical
    }

    private RectTransform m_Cell;
    private List<RectTransform> m_InstantiateItems = new List<RectTransform>();
    private Vector2 m_InstantiateSize = Vector2.zero;
    private IList m_Datas;
    private float m_PrevPos;
    private int m_CurrentIndex;
    private ScrollRect m_ScrollRect;
    private RectTransform m_Rect;

    public int InstantiateCount
    {
        get
        {
            return (int)InstantiateSize.x * (int)InstantiateSize.y;
        }
    }
}
