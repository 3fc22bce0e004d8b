/*
 * Snaps a horizontal ScrollRect one page at a time. OnBeginDrag records the start position,
 * OnEndDrag picks a target one page step away by drag direction, and Update eases
 * horizontalNormalizedPosition toward it while not dragging.
 */
using System;
using UnityEngine.EventSystems;
using UnityEngine.UI;


public class SubScrollRect : ScrollRect
{
    private int m_iChildCount = 0;
    private float m_kStepValue = 0f;
    private bool m_bDraging = false;
    private float m_kTargetPos = 0f;
    private float m_kSourcePos = 0f;

    //滚动条回到最左侧
    public void ResetTargetPos()
    {
        m_kTargetPos = 0;
    }
    public  override void OnEndDrag(PointerEventData eventData)
    {
        base.OnEndDrag(eventData);
        m_iChildCount = content.transform.childCount;
        // The step is the normalized distance between children, e.g. 5 children give 0.25. With 0
        // or 1 child the view is set to 0 at once.
        m_kStepValue = m_iChildCount <= 1 ? 1 : 1f / (m_iChildCount - 1f);
        m_bDraging = false;
        m_kTargetPos = GetTargetPos();
        if (m_iChildCount <= 1)
        {
            m_kStepValue = 1;
            m_kTargetPos = 0;
            horizontalNormalizedPosition = 0;
            return;
        }
        m_kStepValue = 1f / (m_iChildCount-1f);
        m_kTargetPos = GetTargetPos();
    }

    public override void OnBeginDrag(PointerEventData eventData)
    {
        base.OnBeginDrag(eventData);
        m_bDraging = true;
        m_kSourcePos = horizontalNormalizedPosition;
    }

    private void Update()
    {
        if (m_bDraging)
            return;
        if (horizontalNormalizedPosition != m_kTargetPos)
        {
            // Moves 5 normalized units per second, so a 0.25 step takes 0.05 s. An overshoot snaps
            // to the target, which lets the exact equality test end the motion.
            float offset = UnityEngine.Time.deltaTime * 5;
            if (m_kTargetPos - horizontalNormalizedPosition > 0)
            {
                horizontalNormalizedPosition += offset;
                if (m_kTargetPos - horizontalNormalizedPosition < 0)
                {
                    horizontalNormalizedPosition = m_kTargetPos;
                    return;
                }
            }
            else
            {
                horizontalNormalizedPosition -= offset;
                if (m_kTargetPos - horizontalNormalizedPosition > 0)
                {
                    horizontalNormalizedPosition = m_kTargetPos;
                }
            }

        }
    }

    private float GetTargetPos()
    {
        float val = 0;
        // A drag must move more than 0.05 to count: from 0.25, reaching 0.32 targets 0.5 and
        // reaching 0.28 returns to 0.25. The result is kept within 0 to 1.
        if (horizontalNormalizedPosition - m_kSourcePos > 0.05f)//向右滑
        {
            val = m_kSourcePos + m_kStepValue;
        }
        else if (horizontalNormalizedPosition - m_kSourcePos < -0.05f)//向左滑
        {
            val = m_kSourcePos - m_kStepValue;
        }
        else
        {
            val = m_kSourcePos;
        }

        val = Math.Max(0, val);
        val = Math.Min(1, val);
        return val;
    }
}
